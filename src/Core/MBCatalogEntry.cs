using System;
using System.Collections.Generic;
using System.Linq;
using log4net;

namespace MightyBox.Core
{
	/// <summary>
	/// A node of the catalog tree: wraps its MBCatalogInfo and holds the items its source gave.
	/// </summary>
	public class MBCatalogEntry
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(MBCatalogEntry));

		private MBCatalogInfo info;
		private List<MBItem> items;

		public MBCatalogEntry() : this(new MBCatalogInfo())
		{
		}

		public MBCatalogEntry(MBCatalogInfo info)
		{
			this.info = info;
			Children = info.Children == null
				? new List<MBCatalogEntry>()
				: info.Children.Select(child => new MBCatalogEntry(child)).ToList();
		}

		public string Identifier
		{
			get { return info.Identifier; }
			set { info.Identifier = value; }
		}

		public string Name
		{
			get { return info.Name; }
			set { info.Name = value; }
		}

		public List<MBCatalogEntry> Children { get; set; }

		/// <summary>
		/// Searches all descendants; null when none has the id.
		/// </summary>
		public MBCatalogEntry childWithID(string id)
		{
			return getDeepChildren(false, false, false).FirstOrDefault(entry => entry.Identifier == id);
		}

		public void setEnabled(bool enabled)
		{
			info.Enabled = enabled;
		}

		/// <summary>
		/// Asks an enabled entry's source for its items on every scan, forced or not, so that the
		/// timer's rescans pick up changes. A failing source is logged and the entry keeps its old items.
		/// </summary>
		public void scan(bool force)
		{
			if (!info.Enabled || info.ItemSource == null)
				return;

			MBItemSource source = MBReg.Instance.getItemSource(info.ItemSource);
			if (source == null)
			{
				log.Warn("No item source named " + info.ItemSource + " for catalog entry " + Identifier);
				return;
			}
			try
			{
				items = source.subjectsForEntry(info);
			}
			catch (Exception ex)
			{
				log.Error("Item source " + info.ItemSource + " failed for catalog entry " + Identifier, ex);
			}
		}

		/// <summary>
		/// The entries below this one, depth first; enabledOnly leaves out disabled entries and all
		/// below them, leavesOnly leaves out entries that have children.
		/// </summary>
		public List<MBCatalogEntry> getDeepChildren(bool includeSelf, bool enabledOnly, bool leavesOnly)
		{
			var result = new List<MBCatalogEntry>();
			if (enabledOnly && !info.Enabled)
				return result;
			if (includeSelf && (!leavesOnly || Children.Count == 0))
				result.Add(this);
			foreach (var child in Children)
				result.AddRange(child.getDeepChildren(true, enabledOnly, leavesOnly));
			return result;
		}

		/// <summary>
		/// A new list of this entry's items and its enabled children's; empty when disabled.
		/// </summary>
		public List<MBItem> Contents
		{
			get
			{
				var contents = new List<MBItem>();
				if (!info.Enabled)
					return contents;
				if (items != null)
					contents.AddRange(items);
				foreach (var child in Children)
					contents.AddRange(child.Contents);
				return contents;
			}
		}
	}
}
