/*
 * These tests look up actions for a subject in MBExecutor's ranked list, run them the way the
 * selection manager does, and check the effects on files, started programs and item types. Each
 * test works in its own temporary folder. The constructor runs the shared startup once per process
 * and points STUB_LOG at a log file inside that folder. Started commands append to that log, and
 * waitForLine polls it. The perform helper resolves both items and honours reversed-argument
 * actions before calling performAction.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using MightyBox.Core;
using MightyBox.Core.Elements;
using MightyBox.Core.Plugins.FileSystem;
using MightyBox.Core.Plugins.Web;
using Xunit;

namespace MightyBox.Tests
{
	/// <summary>
	/// Runs actions as MBSelectionManager.performCommand does. The README's test command puts
	/// stubs/bin first on PATH, so control, explorer.exe and cmd are the stand-ins.
	/// </summary>
	public class ActionTests
	{
		/// <summary>
		/// xUnit builds a new instance of the class for every test, so each test gets a fresh
		/// folder and a fresh log path.
		/// </summary>
		readonly string dir = TempDir.Create();
		readonly string stubLog;

		public ActionTests()
		{
			Startup.Run();
			stubLog = Path.Combine(dir, "stub.log");
			// The variable is process-wide, so every test instance overwrites it with its own log.
			// This only works because Startup.cs turns off parallel test runs.
			Environment.SetEnvironmentVariable("STUB_LOG", stubLog);
		}

		static MBAction action(MBItem subject, string identifier)
		{
			// Single throws when no action, or more than one, carries the identifier, so a wrong
			// identifier fails the test right here.
			return MBExecutor.Instance.rankedActionsForSubject(subject.ResolvedItem).Single(a => a.Identifier == identifier);
		}

		static MBItem perform(MBItem subject, string identifier, MBItem param = null)
		{
			MBAction chosen = action(subject, identifier);
			// For actions flagged ReveseArgs, the parameter becomes the subject and the subject
			// becomes the parameter before both are resolved.
			if (chosen.ReveseArgs)
				MightyBox.Utilities.MBUtils.swap(ref subject, ref param);
			return chosen.performAction(subject.ResolvedItem, param != null ? param.ResolvedItem : null);
		}

		static string waitForLine(string path, string expected)
		{
			// Up to 100 polls 50 ms apart, about 5 seconds. Contains on the line array needs a
			// whole line equal to expected, not just a substring.
			for (int i = 0; i < 100 && !(File.Exists(path) && File.ReadAllLines(path).Contains(expected)); i++)
				Thread.Sleep(50);
			// Returns everything written so far, or an empty string if the file never appeared, so
			// a failing assertion shows what actually arrived.
			return File.Exists(path) ? File.ReadAllText(path) : "";
		}

		/// <summary>
		/// Writes the file's own name as its content and returns the full path inside this test's
		/// folder.
		/// </summary>
		string file(string name)
		{
			string path = Path.Combine(dir, name);
			File.WriteAllText(path, name);
			return path;
		}

		static string[] ranked(MBItem subject, Type provider)
		{
			var actions = MBExecutor.Instance.rankedActionsForSubject(subject);
			// Only identifiers starting with FS are checked against the provider type; the other
			// actions may come from other providers.
			Assert.All(actions.Where(a => a.Identifier.StartsWith("FS")), a => Assert.IsType(provider, a.Provider));
			return actions.Select(a => a.Identifier).ToArray();
		}

		[Fact]
		public void ActionsAreRankedPerSubjectWithTheirProviders()
		{
			var text = new TextItem("some text");
			var textActions = MBExecutor.Instance.rankedActionsForSubject(text);
			Assert.Equal(new[] { "TextLuckyGoogleAction", "TextGoogleAction", "runAction", "FSCreateFileAction" },
				textActions.Select(a => a.Identifier));
			Assert.Equal(new[] { typeof(MBTextActions), typeof(MBTextActions), typeof(MBTextActions), typeof(FileSystemActions) },
				textActions.Select(a => a.Provider.GetType()));

			// A plain file, an .exe and a folder all share these seven actions in this order. The
			// later asserts add each kind's extra actions around them.
			string[] fileActions = { "FSOpenAction", "FSRevealAction", "FSOpenWithAction", "FSRenameAction", "FSCopyToCBAction", "FSMoveToAction", "FSCopyToAction" };
			Assert.Equal(fileActions.Concat(new[] { "FSDeleteAction" }),
				ranked(FileItem.ItemForPath(file("a.txt")), typeof(FileSystemActions)));
			Assert.Equal(fileActions.Concat(new[] { "FSOpenFileAction", "FSDeleteAction" }),
				ranked(FileItem.ItemForPath(file("a.exe")), typeof(FileSystemActions)));
			// For a folder, FSNewFileAction and FSNewFolderAction sit after the first four shared
			// actions (through rename) and before the copy and move actions.
			Assert.Equal(fileActions.Take(4).Concat(new[] { "FSNewFileAction", "FSNewFolderAction" }).Concat(fileActions.Skip(4)).Concat(new[] { "FSDeleteAction" }),
				ranked(FileItem.ItemForPath(dir), typeof(FileSystemActions)));
		}

		[Fact]
		public void ActionsSuggestTheirParameters()
		{
			MBItem subject = FileItem.ItemForPath(file("report.txt"));
			MBAction rename = action(subject, "FSRenameAction");
			// Rename offers exactly one suggestion: a TextItem holding the file's current name.
			Assert.Equal("report.txt", ((TextItem) Assert.Single(rename.Provider.validParamsForAction(subject, rename))).Text);
			MBAction copyTo = action(subject, "FSCopyToAction");
			Assert.Equal(MBPaths.Desktop, ((FileItem) Assert.Single(copyTo.Provider.validParamsForAction(subject, copyTo))).Path);
			Assert.False(copyTo.Provider.isValidParamItem(subject, copyTo, new TextItem("x")));
			MBAction openWith = action(subject, "FSOpenWithAction");
			Assert.False(openWith.Provider.isValidParamItem(subject, openWith, new TextItem("x")));
			MBAction open = action(subject, "FSOpenAction");
			// An action that takes no parameter yields null, not an empty list.
			Assert.Null(open.Provider.validParamsForAction(subject, open));

			MBItem folder = FileItem.ItemForPath(dir);
			MBAction newFile = action(folder, "FSNewFileAction");
			// New-file suggests the text "New Name". It accepts any text but rejects a file item
			// as its parameter.
			Assert.Equal("New Name", ((TextItem) Assert.Single(newFile.Provider.validParamsForAction(folder, newFile))).Text);
			Assert.True(newFile.Provider.isValidParamItem(folder, newFile, new TextItem("x")));
			Assert.False(newFile.Provider.isValidParamItem(folder, newFile, subject));
		}

		[Fact]
		public void FileActionsChangeTheFileSystem()
		{
			MBItem folder = FileItem.ItemForPath(dir);
			var created = (FileItem) perform(folder, "FSNewFileAction", new TextItem("created.txt"));
			Assert.True(File.Exists(created.Path));
			Assert.Equal(dir, Path.GetDirectoryName(created.Path));
			var newDir = (FileItem) perform(folder, "FSNewFolderAction", new TextItem("made"));
			Assert.True(Directory.Exists(Path.Combine(dir, "made")));

			var renamed = (FileItem) perform(created, "FSRenameAction", new TextItem("renamed.txt"));
			Assert.Equal(Path.Combine(dir, "renamed.txt"), renamed.Path);
			Assert.False(File.Exists(created.Path));
			Assert.True(File.Exists(renamed.Path));
			// Renaming onto a name that already exists in the folder (renamed.txt) makes the
			// action return null.
			Assert.Null(perform(FileItem.ItemForPath(file("other.txt")), "FSRenameAction", new TextItem("renamed.txt")));

			var copy = (FileItem) perform(renamed, "FSCopyToAction", newDir);
			Assert.Equal(Path.Combine(dir, "made", "renamed.txt"), copy.Path);
			Assert.True(File.Exists(copy.Path) && File.Exists(renamed.Path));

			var moved = (FileItem) perform(FileItem.ItemForPath(file("moving.txt")), "FSMoveToAction", newDir);
			Assert.True(File.Exists(Path.Combine(dir, "made", "moving.txt")));
			Assert.False(File.Exists(Path.Combine(dir, "moving.txt")));

			// Deleting returns the deleted item's parent folder, compared with Equals. That holds
			// for a file and for the folder after it.
			Assert.Equal(newDir, perform(moved, "FSDeleteAction"));
			Assert.False(File.Exists(moved.Path));
			Assert.Equal(folder, perform(newDir, "FSDeleteAction"));
			Assert.False(Directory.Exists(newDir.Path));
		}

		[Fact]
		public void OpenWithAndRevealStartTheirPrograms()
		{
			string output = Path.Combine(dir, "opened.txt");
			string viewer = Path.Combine(dir, "viewer.exe");
			// A shell script saved with an .exe name. It writes its first argument into
			// opened.txt.
			File.WriteAllText(viewer, "#!/bin/sh\necho \"$1\" > \"" + output + "\"\n");
			// WaitForExit makes sure the script is executable before FSOpenWithAction tries to
			// start it.
			System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();
			// The space in the name checks that the document path reaches the program as a single
			// argument.
			string document = file("my document.txt");

			Assert.Null(perform(FileItem.ItemForPath(document), "FSOpenWithAction", FileItem.ItemForPath(viewer)));
			// echo adds a newline, hence the expected "\n".
			Assert.Equal(document + "\n", waitForLine(output, document));

			Assert.Null(perform(FileItem.ItemForPath(document), "FSRevealAction"));
			// Reveal launches explorer.exe with "/select," joined directly to the path, and the
			// log line must match that exactly.
			Assert.Contains("explorer.exe /select," + document, waitForLine(stubLog, "explorer.exe /select," + document));
		}

		[Fact]
		public void TextRunsThroughCmdAndAppletsOpenThroughControl()
		{
			string output = Path.Combine(dir, "ran.txt");
			// The single quotes keep the output path together when the text is run as a command
			// line.
			Assert.Null(perform(new TextItem("echo ran > '" + output + "'"), "runAction"));
			Assert.Equal("ran\n", File.ReadAllText(output));

			// The applet only shows up after the background catalog scan has finished, so the test
			// polls with scanUntil.
			MBItem applet = CatalogTests.scanUntil(items => items.Any(item => item.Identifier == "addRemoveProgramsCPApplet"))
				.Single(item => item.Identifier == "addRemoveProgramsCPApplet");
			Assert.Null(perform(applet, "commandExecuteAction"));
			Assert.Contains("control appwiz.cpl", waitForLine(stubLog, "control appwiz.cpl"));
		}

		[Fact]
		public void TypedWebAddressesGetOpenURL()
		{
			// An https address becomes a URLItem that keeps the full text, including the query
			// string, as its URL.
			var url = Assert.IsType<URLItem>(MBEngine.getInstance().getItemForText("https://example.com/page?q=1"));
			Assert.Equal("https://example.com/page?q=1", url.URL);
			MBAction open = Assert.Single(MBExecutor.Instance.rankedActionsForSubject(url));
			Assert.Equal("Open URL", open.Title);
			Assert.IsType<WebActions>(open.Provider);

			// Text with another scheme, or with no scheme at all, stays a TextItem.
			Assert.IsType<TextItem>(MBEngine.getInstance().getItemForText("ftp://example.com/file"));
			Assert.IsType<TextItem>(MBEngine.getInstance().getItemForText("example.com"));
		}
	}
}
