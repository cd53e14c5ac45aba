using System;
using System.Collections.Generic;
using MightyBox.misc;

namespace MightyBox.Core.Plugins.Web
{
	/// <summary>
	/// Offers Open URL for a URLItem.
	/// </summary>
	public class WebActions : MBActionProvider
	{
		public WebActions()
		{
			ValidSubjectTypes = new Type[] { typeof(URLItem) };
			Actions = new List<MBAction> { new OpenURLAction { Identifier = "WebOpenURLAction" } };
		}

		public override List<MBAction> validActionsForSubject(MBItem subject)
		{
			// The same Actions objects are returned on every call, and the executor sets their
			// Provider.
			return subject is URLItem ? Actions : null;
		}
	}
}
