using System.Collections.Generic;

namespace MightyBox.Core
{
	/// <summary>
	/// Gives the items of the catalog entries whose ItemSource is this source's name.
	/// </summary>
	public abstract class MBItemSource
	{
		protected bool isVisible;

		protected MBItemSource(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public abstract List<MBItem> subjectsForEntry(MBCatalogInfo entry);

		/// <summary>
		/// The item that typed text stands for, or null when this source has none.
		/// </summary>
		public virtual MBItem representedObjectForEditingString(string text)
		{
			return null;
		}
	}
}
