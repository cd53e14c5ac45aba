using System;
using System.Collections.Generic;

namespace MightyBox.Core.Plugins.Web
{
	/// <summary>
	/// Makes a URLItem of typed text that is an absolute http or https URL. No preset lists its
	/// items.
	/// </summary>
	public class WebItemSource : MBItemSource
	{
		public WebItemSource() : base(typeof(WebItemSource).Name)
		{
		}

		public override List<MBItem> subjectsForEntry(MBCatalogInfo entry)
		{
			return new List<MBItem>();
		}

		public override MBItem representedObjectForEditingString(string text)
		{
			Uri uri;
			if (Uri.TryCreate(text, UriKind.Absolute, out uri)
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
				return new URLItem(text);
			return null;
		}
	}
}
