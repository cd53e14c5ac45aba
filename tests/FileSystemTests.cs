/*
 * These tests cover the FileSystemSource and FSSpecialSource item sources, shortcut resolution,
 * the parent and child tree of file items up to MyComputerProxyItem, and how the engine turns
 * typed text into items. Each test asks the registry for a source and passes it a preset built by
 * CatalogTests.folderPreset, with settings changed per case. It then compares the resolved paths
 * or items that come back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MightyBox.Core;
using MightyBox.Core.Elements;
using MightyBox.Core.Elements.FileSystem;
using MightyBox.Core.Plugins.FileSystem;
using Xunit;

namespace MightyBox.Tests
{
	public class FileSystemTests
	{
		public FileSystemTests()
		{
			Startup.Run();
		}

		static List<string> scan(MBCatalogInfo preset)
		{
			// Each item is resolved before the cast, so shortcuts report their target's path.
			return MBReg.Instance.getItemSource("FileSystemSource").subjectsForEntry(preset)
				.Select(item => ((IFileItem) item.ResolvedItem).Path).ToList();
		}

		static string touch(params string[] parts)
		{
			string path = Path.Combine(parts);
			// Creates any missing parent folders, so nested paths such as sub/deep can be made in
			// one call.
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, "");
			return path;
		}

		[Fact]
		public void DirectoryParserHonoursDepthTypesFiltersAndHiddenEntries()
		{
			string dir = TempDir.Create();
			string app = touch(dir, "app.exe");
			touch(dir, "notes.txt");
			touch(dir, ".hidden.exe");
			touch(dir, "Uninstall.exe");
			string nested = touch(dir, "sub", "tool.exe");
			string deeper = touch(dir, "sub", "deep", "more.exe");

			var preset = CatalogTests.folderPreset("dirJob", dir);
			// At depth 1 only the top folder's own files are read, so tool.exe is skipped. "EXE"
			// matches .exe regardless of case. The filter drops Uninstall.exe and the dot-file is
			// skipped, leaving the folder itself plus app.exe.
			preset.Settings[FSEntryKeys.FolderDepth] = 1;
			preset.Settings[FSEntryKeys.Types] = "EXE";
			preset.Settings[FSEntryKeys.Filters] = new[] { "uninstall" };
			Assert.Equal(new[] { dir, app }, scan(preset).OrderBy(p => p));

			// -1 lifts the depth limit, and OmitSourceItem removes the scanned folder itself from
			// the results.
			preset.Settings[FSEntryKeys.FolderDepth] = -1;
			preset.Settings[FSEntryKeys.OmitSourceItem] = true;
			Assert.Equal(new[] { app, deeper, nested }, scan(preset).OrderBy(p => p));

			// The "dir" type yields only the subfolders; the omitted source folder stays out.
			preset.Settings[FSEntryKeys.Types] = "dir";
			Assert.Equal(new[] { Path.Combine(dir, "sub"), Path.Combine(dir, "sub", "deep") }, scan(preset).OrderBy(p => p));

			// A path that does not exist yields an empty list rather than an exception.
			preset.Settings[FSEntryKeys.Path] = Path.Combine(dir, "missing");
			Assert.Empty(scan(preset));
		}

		/// <summary>
		/// A Shell Link file with an ID list to skip and a LinkInfo whose LocalBasePath is the target.
		/// </summary>
		static void writeShortcut(string path, string target)
		{
			var data = new List<byte>();
			data.AddRange(BitConverter.GetBytes(0x4C));
			data.AddRange(new byte[16]);
			data.AddRange(BitConverter.GetBytes(0x1 | 0x2));
			data.AddRange(new byte[0x4C - data.Count]);
			data.AddRange(BitConverter.GetBytes((ushort) 4));
			data.AddRange(new byte[4]);
			byte[] basePath = Encoding.UTF8.GetBytes(target + "\0");
			// Two of these values are computed from basePath's length, so the written block stays
			// consistent for any target path passed in.
			int[] info = { 0x1C + basePath.Length + 1, 0x1C, 0x1, 0, 0x1C, 0, 0x1C + basePath.Length };
			foreach (int value in info)
				data.AddRange(BitConverter.GetBytes(value));
			data.AddRange(basePath);
			data.Add(0);
			File.WriteAllBytes(path, data.ToArray());
		}

		[Fact]
		public void ShortcutsResolveToTheirTargets()
		{
			string target = touch(TempDir.Create(), "Program Files", "editor.exe");
			string menu = TempDir.Create();
			writeShortcut(Path.Combine(menu, "Editor.lnk"), target);

			var preset = CatalogTests.folderPreset("shortcutJob", menu);
			preset.Settings[FSEntryKeys.Types] = "exe";
			preset.Settings[FSEntryKeys.ParseShortcuts] = true;
			preset.Settings[FSEntryKeys.OmitSourceItem] = true;
			// With ParseShortcuts on, the .lnk file comes back as one FileSymLinkItem that still
			// passes the exe type filter.
			var link = Assert.IsType<FileSymLinkItem>(Assert.Single(MBReg.Instance.getItemSource("FileSystemSource").subjectsForEntry(preset)));

			// The title is the shortcut's file name without its extension.
			Assert.Equal("Editor", link.Title);
			Assert.Equal(target, ((FileItem) link.ResolvedItem).Path);
			Assert.Equal(FileItem.ItemForPath(target), link.ResolvedItem);
		}

		[Fact]
		public void TreeGoesFromFilesUpToMyComputer()
		{
			string dir = TempDir.Create();
			string file = touch(dir, "child.txt");
			// The dot-file is hidden, so Single below proves it is left out of the children.
			touch(dir, ".secret");

			MBItem folder = FileItem.ItemForPath(dir);
			Assert.True(folder.HasChildren);
			Assert.True(folder.loadChildren());
			MBItem child = Assert.Single(folder.Children);
			Assert.Equal(file, child.Identifier);
			Assert.Equal("child.txt", child.Title);
			Assert.False(child.HasChildren);
			Assert.Equal(folder, child.Parent);
			Assert.Contains(child, child.Siblings);

			// A path root becomes a DriveItem whose parent is the MyComputerProxyItem singleton,
			// which itself has no parent.
			MBItem root = FileItem.ItemForPath(Path.GetPathRoot(dir));
			Assert.IsType<DriveItem>(root);
			Assert.Same(MyComputerProxyItem.Instance, root.Parent);
			// Assumes the temporary folder sits directly under the root.
			Assert.Equal(root, FileItem.ItemForPath(Path.GetDirectoryName(dir)).Parent);
			Assert.Null(MyComputerProxyItem.Instance.Parent);
			Assert.True(MyComputerProxyItem.Instance.HasChildren);
			Assert.All(MyComputerProxyItem.Instance.Children, drive => Assert.IsType<DriveItem>(drive));
			Assert.Contains(root, MyComputerProxyItem.Instance.Children);
		}

		[Fact]
		public void SpecialSourceGivesDrivesAndMyComputer()
		{
			var source = MBReg.Instance.getItemSource("FSSpecialSource");
			// The preset identifier alone decides what the special source returns: drives, the
			// MyComputer item, or nothing for shared folders.
			var drives = source.subjectsForEntry(new MBCatalogInfo { Identifier = "rootDrivesPreset" });
			Assert.Contains(FileItem.ItemForPath(Path.GetPathRoot(Path.GetTempPath())), drives);
			Assert.Equal(new MBItem[] { MyComputerProxyItem.Instance },
				source.subjectsForEntry(new MBCatalogInfo { Identifier = "specialFSPreset" }));
			Assert.Empty(source.subjectsForEntry(new MBCatalogInfo { Identifier = "sharedFoldersPreset" }));
		}

		[Fact]
		public void TextBecomesAFileItemForAnExistingPathElseATextItem()
		{
			string file = touch(TempDir.Create(), "typed.txt");

			// Text naming an existing path becomes a FileItem. Otherwise it becomes a TextItem
			// whose text and title are both the typed string.
			var item = Assert.IsType<FileItem>(MBEngine.getInstance().getItemForText(file));
			Assert.Equal(file, item.Path);
			var text = Assert.IsType<TextItem>(MBEngine.getInstance().getItemForText(file + ".missing"));
			Assert.Equal(file + ".missing", text.Text);
			Assert.Equal(file + ".missing", text.Title);
		}
	}
}
