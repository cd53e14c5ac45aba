using System.Collections.Generic;
using Mono.Addins;

namespace MightyBox.Core
{
	/// <summary>
	/// Keeps the item sources, action providers and parsers that the add-ins register, in the order
	/// they were added.
	/// </summary>
	public class MBReg
	{
		static MBReg instance;

		private List<MBItemSource> itemSources = new List<MBItemSource>();
		private List<MBActionProvider> actionProviders = new List<MBActionProvider>();
		private List<MBParser> parsers = new List<MBParser>();

		private MBReg()
		{
			AddinManager.AddExtensionNodeHandler("/MB/Core/ItemSources", (sender, e) => track(itemSources, e));
			AddinManager.AddExtensionNodeHandler("/MB/Core/ActionProviders", (sender, e) => track(actionProviders, e));
			AddinManager.AddExtensionNodeHandler("/MB/Core/Parsers", (sender, e) => track(parsers, e));
		}

		private static void track<T>(List<T> list, ExtensionNodeEventArgs e)
		{
			var obj = (T) e.ExtensionObject;
			if (e.Change == ExtensionChange.Add)
				list.Add(obj);
			else
				list.Remove(obj);
		}

		public static void init()
		{
			if (instance == null)
				instance = new MBReg();
		}

		public static MBReg Instance
		{
			get
			{
				init();
				return instance;
			}
		}

		public List<MBItemSource> getItemSources()
		{
			return itemSources;
		}

		public List<MBActionProvider> getActionProviders()
		{
			return actionProviders;
		}

		/// <summary>
		/// The source whose name is the one a catalog entry holds in ItemSource, or null.
		/// </summary>
		public MBItemSource getItemSource(string name)
		{
			return itemSources.Find(source => source.Name == name);
		}

		/// <summary>
		/// The parser whose type name is the given one, e.g. "MBDirectoryParser", or null.
		/// </summary>
		public MBParser getParser(string typeName)
		{
			return parsers.Find(parser => parser.GetType().Name == typeName);
		}
	}
}
