/*
 * Builds a catalog tree from presets that add-in providers supply and rescans it on a background
 * thread at creation and every five minutes. Each scan ends with a cached flat list of items, with
 * omitted identifiers and duplicates removed. Listeners to CatalogStatusChanged get true with null
 * when a scan begins and false with the new list when it ends. Static helpers match item titles
 * against a query and rank the hits, first by match strictness and then by title length. The
 * engine is a single instance created on first access.
 */
using System;
using System.Collections.Generic;
using MightyBox;
using MightyBox.Utilities;
using System.ComponentModel;
using System.Threading;
using Mono.Addins;
using System.Timers;
using System.Text.RegularExpressions;
using ManagedWinapi;
using log4net;
using System.Web;
using System.Linq;

namespace MightyBox.Core
{
	public class MBEngine
	{
		/// <summary>
		/// The value is in milliseconds, the unit that System.Timers.Timer.Interval uses.
		/// </summary>
		public const long ScanTimerInterval = 5 * 60 * 1000; // 5 minutes
		
		public delegate void CatalogEventHandler( bool isScanning, List<MBItem> catalog );
		
		public event CatalogEventHandler CatalogStatusChanged;

		/// <summary>
		/// Set by init on its first call; getInstance calls init, so the first access creates the
		/// engine.
		/// </summary>
		private static MBEngine instance;
		private MBCatalogEntry catalog;
		/// <summary>
		/// Holds the result of the last completed scan; it stays null until a scan finishes, so
		/// getCatalogItems returns null before then.
		/// </summary>
		private List<MBItem> catalogCache;
		
		private MBTask scanTask;
		private MBTaskController MBTasks;

		private List<string> enabledPresets;
		/// <summary>
		/// Items whose Identifier is in this list are dropped from the cache at the end of every
		/// scan; initCatalog resets it to empty.
		/// </summary>
		private List<string> omittedIDs;
		
		/// <summary>
		/// Lets scanCatalog return at once when a scan is already running, so a timer tick during a
		/// long scan adds no second pass.
		/// </summary>
		private bool isScanning = false;

		public static int ResultsListMaxSize = 20;
		
		private static readonly ILog log = LogManager.GetLogger(typeof(MBEngine));

		/// <summary>
		/// The catalog is built and the provider handler is registered before the first scan, so
		/// that scan walks whatever presets were registered by then.
		/// </summary>
		private MBEngine()
		{
			scanTask = new MBTask()
			{
				Identifier = "MBEngineScanTask",
				Name = "Updating Catalog"
			};
			
			initCatalog();

			startThreadedScan();
			
			// AutoReset keeps the timer firing every interval, and each tick starts another
			// background scan.
			var scanTimer = new System.Timers.Timer()
			{
				Interval = ScanTimerInterval,
				AutoReset = true,
				Enabled = true,
			};
			
			
			scanTimer.Elapsed += (sender, e) =>
			{
				startThreadedScan();
			};
		}
		
		private void loadSettings()
		{
		}
		
		public void initCatalog()
		{
			catalog = new MBCatalogEntry()
			{
				Identifier = "MBCatalogRoot",
				Name = "Root Catalog",
				Children = new List<MBCatalogEntry>(),
			};
			
			omittedIDs = new List<string>();
			
			
			// Each provider node event is routed to onPresetsProviderNodeEvent, which adds that
			// provider's presets to the tree.
			AddinManager.AddExtensionNodeHandler( "/MB/Core/PresetsProvider", onPresetsProviderNodeEvent );
			
			MBCatalogEntry customEntry = new MBCatalogEntry()
			{
				Identifier = "MBCatalogCustom",
				Name = "Custom",
				Children = new List<MBCatalogEntry>(),
			};
		}
		
		/// <summary>
		/// A CatalogPath of "/" attaches the preset to the root; any other path is looked up as an
		/// entry identifier through childWithID. The parent's children are re-sorted by Name after
		/// each add. Passing scan true scans only the new entry and does not refresh catalogCache.
		/// </summary>
		public void registerPreset( MBCatalogInfo presetEntry, bool scan )
		{
			MBCatalogEntry presetContent = new MBCatalogEntry( presetEntry );
			
			MBCatalogEntry catalogForPreset;
			string path = presetEntry.CatalogPath;
			if( path.Equals("/") )
				catalogForPreset = catalog;
			else
				catalogForPreset = catalog.childWithID( path );
			
				
			catalogForPreset.Children.Add( presetContent );
			catalogForPreset.Children.Sort((a,b) => a.Name.CompareTo(b.Name));
			 
			presetContent.setEnabled( true );
			
			if( scan )
				presetContent.scan( true );
		}
		
		public void scanCatalog( bool isForced )
		{
			if( isScanning )
				return;
				
			isScanning = true;
			
			// The flag is cleared even when the scan throws, or no later scan would run.
			try
			{
				// Notify that the catalog is being updated
				if( CatalogStatusChanged != null )
					CatalogStatusChanged( true, null );
				
				log.Info( "Catalog scan started" );
			
				// Update the scan task indicating a scan has been started
				scanTask.Status = "Updating Catalog";
				scanTask.startTask();
				scanTask.Progress = -1;
			
				List<MBCatalogEntry> subCatalogs = catalog.getDeepChildren( false, true, false );
				int scanSize = subCatalogs.Count;
				for( int i = 0; i < scanSize; i++ )
				{
					// Progress is reported before each sub-catalog is scanned: with 4 sub-catalogs
					// it reads 0, 0.25, 0.5 and 0.75, then 1.0 after the loop.
					scanTask.Progress = (double)i / scanSize;
					subCatalogs[i].scan( isForced );
				}
			
				scanTask.Progress = 1.0;
				scanTask.stopTask();
			
				// The root's Contents are taken first; omitted items and duplicates are removed in
				// the steps below.
				catalogCache = catalog.Contents;
			
				log.Info( string.Format( "Scan finished with {0} items in catalog", catalogCache.Count ) );
			
				// Filter out omitted items
				scanSize = catalogCache.Count;
				catalogCache.RemoveAll( item => omittedIDs.Contains( item.Identifier ) );
			
				log.Info( string.Format( "Omitted {0} items from catalog", scanSize - catalogCache.Count ) );
			
				scanSize = catalogCache.Count;
				// Distinct uses MBItem equality and keeps the first occurrence of each item in its
				// original order.
				catalogCache = catalogCache.Distinct().ToList();
			
				log.Info( string.Format( "Detected and removed {0} duplicates in the catalog", scanSize - catalogCache.Count ) );
			
				// Notify that the catalog has been updated
				if( CatalogStatusChanged != null )
					CatalogStatusChanged( false, catalogCache );
			
				log.Info( "Catalog scan Ended" );
			}
			finally
			{
				isScanning = false;
			}
		}
		
		public void startThreadedScan()
		{
			// Run this on a background thread, so as not to lock the UI while the scan is happening
			var workerThread = new BackgroundWorker();
			workerThread.DoWork += (sender, e) => scanCatalog(false);
			workerThread.RunWorkerAsync();
		}
		
		void onPresetsProviderNodeEvent(object sender, ExtensionNodeEventArgs e)
		{
			// Removal events return early, so presets from a removed provider stay in the tree.
			MBPresetsProvider presetProvider = (MBPresetsProvider)e.ExtensionObject;
			
			if( e.Change == ExtensionChange.Remove )
				return;
			
			// A failing provider is logged and skipped; it does not stop presets from other
			// providers.
			try
			{
				var loadedPresets = presetProvider.getPresets();
				if( loadedPresets.IsNullOrEmpty() )
					return;
					
				log.Info( "Successfuly loaded " + loadedPresets.Count + " presets from: " + presetProvider.GetType() );
				
				// Add these new presets the catalog
				foreach( var preset in loadedPresets )
					registerPreset( preset, false /* in this instance, we dont need to scan */ );
			}
			catch( System.Exception ex )
			{
				log.Error( "Failed loading presets from presets provider: " + presetProvider.GetType(), ex );
			}
		}
		
		public List<MBItem> getCatalogItems()
		{
			return catalogCache;
		}
		
		/// <summary>
		/// Builds a pattern in which the query's characters must appear in order with any text
		/// between them. For example, "ab" gives "(.{0,}?)(a)(.{0,}?)(b)(.*)", which matches "Tabs"
		/// and "a b". A null, empty or whitespace-only query returns the list unchanged.
		/// </summary>
		public static List<MBItem> getItemsMatchingQuery( List<MBItem> items, string query )
		{
			if( string.IsNullOrEmpty(query) || query.Trim().Length == 0 )
				return items;
			
			string regexStr = "";
			for( int i = 0; i < query.Length; i++ )
				regexStr += @"(.{0,}?)(" + Regex.Escape( query[i].ToString() ) + ")";
			regexStr += @"(.*)";
			
			return getItemsMatchingRegex( items, regexStr );
		}
		
		/// <summary>
		/// Matching is case-insensitive against Title. Each hit's Match is stored on the item, so
		/// an item keeps the Match from the last pattern it satisfied. A null list returns null.
		/// </summary>
		public static List<MBItem> getItemsMatchingRegex( List<MBItem> items, string regexStr )
		{
			if( string.IsNullOrEmpty(regexStr) )
				return items;
			
			if( items == null ) // This really shouldnt happen
				return null;
				
			List<MBItem> results = new List<MBItem>();
			Regex regex = new Regex( regexStr, RegexOptions.IgnoreCase | RegexOptions.Compiled );
			Match match;
			foreach( var item in items )
			{
				match = regex.Match( item.Title );
				if( match.Success )
				{
					item.Match = match;
					results.Add( item );
				}
			}
			
			return results;
		}
		
		/// <summary>
		/// Filters with the fuzzy query, then ranks with a limit of 1. It returns null for a null
		/// or empty list or when nothing matches, and returns the first item for an empty query.
		/// </summary>
		public static MBItem getBestMatchingItem( List<MBItem> items, string queryStr )
		{
			if( items.IsNullOrEmpty() )
				return null;
				
			if( string.IsNullOrEmpty(queryStr) )
				return items.First();
		
			List<MBItem> results = getItemsMatchingQuery( items, queryStr );
			results = sortItemsByRelevancy( results, queryStr, 1 );
			
			if( results.IsNullOrEmpty() )
				return null;
			
			return results.First();
		}
		
		// ulitmate sort method
		public static List<MBItem> sortItemsByRelevancy( List<MBItem> originalItems, string query, int maxItemsCount )
		{
			if( originalItems.IsNullOrEmpty() || string.IsNullOrEmpty(query) ) // Quick short circut cus you know :P
				return originalItems;
			
			List<MBItem> items = new List<MBItem>( originalItems );
			List<MBItem> results = new List<MBItem>();
			List<MBItem> matches = new List<MBItem>();
			
			bool limitItemCount = maxItemsCount != -1;
			
			sortShortToLong( items );
			
			// most accurate first, i.e. strict on type of matching
			List<string> regexs = new List<string>();
			
			string escapedQuery = Regex.Escape( query );
			
			string startsWith = @"(^)(" + escapedQuery + ")(.*)"; // because its first have it exact and strict
			regexs.Add( startsWith );
			
			string exactMatchStr = @"(.*[^a-zA-Z])(" + escapedQuery + ")(.*)"; // Ultimate strictness
			regexs.Add( exactMatchStr );
			
			// For query "mb", "Mighty Box" fails the first two patterns but matches this one,
			// because "b" follows a space.
			string strictSeqMatchStr = @"(^)(" + Regex.Escape( query[0].ToString() ) + ")";
			for( int i = 1; i < query.Length; i++ )
				strictSeqMatchStr += @"(.*[^a-zA-Z])(" + Regex.Escape( query[i].ToString() ) + ")";
			strictSeqMatchStr += @"(.*)";
			regexs.Add( strictSeqMatchStr );
			
			string mostGeneralStr = @"(.*)(" + escapedQuery + ")(.*)";
			regexs.Add( mostGeneralStr );
			
			string debreakedMatchStr = @"";
			for( int i = 0; i < query.Length; i++ )
				debreakedMatchStr += @"(.*[^a-zA-Z])(" + Regex.Escape( query[i].ToString() ) + ")";
			debreakedMatchStr += @"(.*)";
			regexs.Add( debreakedMatchStr );
			
			foreach( var regex in regexs )
			{
				matches = getItemsMatchingRegex( items, regex );
				
				results.AddRange( matches );
				// Removes this pattern's hits from the remaining items.
				MBUtils.filterOut( items, matches );
				
				if( limitItemCount )
				{
					if( results.Count > maxItemsCount )
						return results.GetRange( 0, maxItemsCount );
				}
			}
			
			results.AddRange( items );
			
			if( limitItemCount )
			{
				if( results.Count > maxItemsCount )
					return results.GetRange( 0, maxItemsCount );
			}
			
			return results;
		}
		
		public static string underlineMatches( string str, string query )
		{
			if( str == null || string.IsNullOrEmpty(query) )
				return str;
				
			return str;
		}
		
		/// <summary>
		/// Selection sort by title length, done in place. Because the comparison is strict, an item
		/// that ties with an earlier one keeps its earlier place.
		/// </summary>
		public static void sortShortToLong( List<MBItem> items )
		{
			List<MBItem> tempList = new List<MBItem>();
			
			int originalSize = items.Count;
			tempList.AddRange( items );
			items.Clear();
			
			for( int i = 0; i < originalSize; i++ )
			{
				MBItem minItem = tempList.First();
				int minSize = minItem.Title.Length;
				
				foreach( MBItem tempItem in tempList )
				{
					int tempSize = tempItem.Title.Length;
					
					if( tempSize < minSize )
					{
						minSize = tempSize;
						minItem = tempItem;
					}
				}
				
				items.Add( minItem );
				tempList.Remove( minItem );
			}
		}
		
		public static void init()
		{
			if( instance == null )
				instance = new MBEngine();
		}
		
		public static MBEngine getInstance()
		{
			init();
			
			return instance;
		}
		
		/// <summary>
		/// Asks each registered item source in turn and returns the first non-null item; if none
		/// returns one, the text is wrapped in a TextItem.
		/// </summary>
		internal MBItem getItemForText( string text )
		{
			foreach( var source in MBReg.Instance.getItemSources() )
			{
				var item = source.representedObjectForEditingString( text );
				
				if( item != null )
					return item;
			}
			
			return new TextItem( text );
		}
		
		// hate this, but i dont know how to best track instead of use this
		internal MBCatalogEntry entryForID( string id )
		{
			// Flattens the whole tree on every call and searches it linearly, returning the first
			// entry with that identifier or null.
			List<MBCatalogEntry> entries = catalog.getDeepChildren( true, true, false );
			
			var result = from entry in entries
				where entry.Identifier == id
				select entry;
				
			if( result.Count() > 0 )
				return result.First();
			
			return null;
		}
	}
}
