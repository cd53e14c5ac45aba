/*
 * These tests cover the engine's catalog: registering presets and scanning them repeatedly,
 * matching and ranking a query, nested catalog entries, and SortList ordering. scanUntil calls
 * scanCatalog(false) in a loop, because a scan requested while another is running returns at once.
 * folderPreset builds a FileSystemSource entry with a directory parser; FileSystemTests reuses it
 * and edits its settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using MightyBox.Core;
using MightyBox.Core.Elements;
using MightyBox.Core.Plugins.FileSystem;
using MightyBox.Utilities;
using Xunit;

namespace MightyBox.Tests
{
	public class CatalogTests
	{
		public CatalogTests()
		{
			Startup.Run();
		}

		/// <summary>
		/// Scans until the catalog fits; a scan asked for while the start's scan runs returns at once.
		/// </summary>
		internal static List<MBItem> scanUntil(Func<List<MBItem>, bool> fits)
		{
			// 200 tries 50 ms apart, about 10 seconds. After that it returns whatever catalog
			// exists, so the caller's assertion reports the failure.
			for (int i = 0; i < 200; i++)
			{
				MBEngine.getInstance().scanCatalog(false);
				var catalog = MBEngine.getInstance().getCatalogItems();
				// The catalog can be null until a first scan has completed.
				if (catalog != null && fits(catalog))
					return catalog;
				Thread.Sleep(50);
			}
			return MBEngine.getInstance().getCatalogItems();
		}

		internal static MBCatalogInfo folderPreset(string id, string path)
		{
			return new MBCatalogInfo
			{
				Identifier = id,
				Name = id,
				ItemSource = "FileSystemSource",
				Settings = new MBDictionary
				{
					{ FSEntryKeys.Path, path },
					{ FSEntryKeys.Parser, "MBDirectoryParser" },
				}
			};
		}

		static List<MBItem> items(params string[] titles)
		{
			// Each item uses its title as both its identifier and its title.
			return titles.Select(title => new MBItem(title) { Title = title }).ToList();
		}

		[Fact]
		public void StartLoadsThePresetsAndScansTheCatalog()
		{
			string dir = TempDir.Create();
			string notes = Path.Combine(dir, "notes.txt");
			File.WriteAllText(notes, "");
			MBEngine.getInstance().registerPreset(folderPreset("testFolderPreset", dir), true);

			var catalog = scanUntil(items => items.OfType<FileItem>().Any(item => item.Path == notes));
			Assert.Contains(catalog, item => item is FileItem && ((FileItem) item).Path == notes);
			// Exactly 14 control-panel applet items are expected among the shell commands.
			Assert.Equal(14, catalog.OfType<ShellCommandItem>().Count(item => item.Identifier.EndsWith("CPApplet")));

			// The timer's unforced rescan picks up a file added after the first scan.
			string later = Path.Combine(dir, "later.txt");
			File.WriteAllText(later, "");
			catalog = scanUntil(items => items.OfType<FileItem>().Any(item => item.Path == later));
			Assert.Contains(catalog, item => item is FileItem && ((FileItem) item).Path == later);

			// A scan that throws part way leaves the next scans free to run.
			MBEngine.CatalogEventHandler failOnce = null;
			// The handler removes itself before throwing, so only one scan fails. It is declared
			// as null first so the lambda can refer to itself.
			failOnce = (isScanning, list) => {
				MBEngine.getInstance().CatalogStatusChanged -= failOnce;
				throw new InvalidOperationException("listener failed");
			};
			MBEngine.getInstance().CatalogStatusChanged += failOnce;
			// The listener's exception comes out of scanCatalog to the caller.
			Assert.Throws<InvalidOperationException>(() => MBEngine.getInstance().scanCatalog(false));
			string last = Path.Combine(dir, "last.txt");
			File.WriteAllText(last, "");
			catalog = scanUntil(items => items.OfType<FileItem>().Any(item => item.Path == last));
			Assert.Contains(catalog, item => item is FileItem && ((FileItem) item).Path == last);
		}

		[Fact]
		public void SearchRanksTheTiersInOrder()
		{
			var catalog = items("Zebra", "Flow box", "My fun old xbox", "Firefox", "Fun old xbox", "Fire fox", "Foxit");

			var matches = MBEngine.getItemsMatchingQuery(catalog, "fox");
			Assert.DoesNotContain(matches, item => item.Title == "Zebra");

			var ranked = MBEngine.sortItemsByRelevancy(matches, "fox", -1);
			// Foxit starts with the query, and Fire fox has a word that starts with it. Fun old
			// xbox has initials spelling it. Flow box only holds f, o and x in order, so it comes
			// last.
			Assert.Equal(new[] { "Foxit", "Fire fox", "Fun old xbox", "Firefox", "My fun old xbox", "Flow box" },
				ranked.Select(item => item.Title));
			// A limit of 2 cuts the ranked list to its first two items, while -1 leaves it
			// unlimited.
			Assert.Equal(new[] { "Foxit", "Fire fox" }, MBEngine.sortItemsByRelevancy(matches, "fox", 2).Select(item => item.Title));

			// Matching ignores case. An empty query gives the catalog's first item, and a query
			// that matches nothing gives null.
			Assert.Equal("Foxit", MBEngine.getBestMatchingItem(catalog, "FOX").Title);
			Assert.Equal("Zebra", MBEngine.getBestMatchingItem(catalog, "").Title);
			Assert.Null(MBEngine.getBestMatchingItem(catalog, "qq"));
		}

		[Fact]
		public void CatalogEntriesScanTheirSourcesAndGiveTheContentsOfEnabledEntries()
		{
			string dir = TempDir.Create();
			File.WriteAllText(Path.Combine(dir, "first.txt"), "");
			MBCatalogInfo folderInfo = folderPreset("folder", dir);
			// The tree holds the folder entry two levels down, under group, plus a sibling entry
			// with a source but no settings.
			var root = new MBCatalogEntry(new MBCatalogInfo
			{
				Identifier = "root",
				Children = new List<MBCatalogInfo>
				{
					new MBCatalogInfo { Identifier = "group", Children = new List<MBCatalogInfo> { folderInfo } },
					new MBCatalogInfo { Identifier = "broken", ItemSource = "FileSystemSource" },
				}
			});

			// childWithID finds an entry below the top level and returns the same object that sits
			// in the Children lists.
			MBCatalogEntry folder = root.childWithID("folder");
			Assert.Same(root.Children[0].Children[0], folder);
			Assert.Null(root.childWithID("missing"));

			// The broken entry has no settings, so its source throws; the other entries keep their items.
			foreach (var entry in root.getDeepChildren(false, true, false))
				entry.scan(false);
			Assert.Contains(root.Contents, item => item.Title == "first.txt");

			File.WriteAllText(Path.Combine(dir, "second.txt"), "");
			// A forced rescan picks up the file created after the first scan.
			folder.scan(true);
			Assert.Contains(folder.Contents, item => item.Title == "second.txt");

			// A source that fails on a rescan leaves the entry's old items.
			folderInfo.Settings = null;
			folder.scan(true);
			Assert.Contains(folder.Contents, item => item.Title == "second.txt");

			// Disabling the group hides its folder's items from root.Contents.
			root.Children[0].setEnabled(false);
			Assert.Empty(root.Contents);
			// These two calls differ only in their flags. One leaves out the entry under the
			// disabled group; the other lists that entry but leaves out the disabled group itself.
			Assert.DoesNotContain(folder, root.getDeepChildren(true, true, false));
			Assert.Contains(folder, root.getDeepChildren(true, false, true));
			Assert.DoesNotContain(root.Children[0], root.getDeepChildren(true, false, true));
		}

		/// <summary>
		/// CompareTo looks only at Rank, so Name is what tells apart two items that compare as
		/// equal.
		/// </summary>
		class Ranked : IComparable<Ranked>
		{
			public int Rank;
			public string Name;

			public int CompareTo(Ranked other)
			{
				return Rank.CompareTo(other.Rank);
			}
		}

		[Fact]
		public void SortListKeepsCompareToOrderAndPutsEqualItemsFirst()
		{
			var list = new SortList<Ranked>();
			foreach (var rank in new[] { 5, 1, 4, 2, 3, 9, 0 })
				list.Add(new Ranked { Rank = rank, Name = "old" });
			// This rank-4 item is added after the old one, and the test expects it to come first
			// among the equal ranks.
			list.Add(new Ranked { Rank = 4, Name = "new" });

			Assert.Equal(new[] { 0, 1, 2, 3, 4, 4, 5, 9 }, list.Select(item => item.Rank));
			Assert.Equal("new", list.First(item => item.Rank == 4).Name);
		}
	}
}
