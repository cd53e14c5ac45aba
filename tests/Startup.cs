using System;
using System.IO;
using MightyBox.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MightyBox.Tests
{
	/// <summary>
	/// Starts the program's parts in MBMain's order, once for all tests, with the add-in registry
	/// in a fresh folder.
	/// </summary>
	static class Startup
	{
		static bool started;

		public static void Run()
		{
			lock (typeof(Startup))
			{
				if (started)
					return;
				started = true;
				Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", TempDir.Create());
				MBPaths.init();
				MBPluginManager.init();
				try
				{
					IconManager.init();
				}
				catch (FileNotFoundException)
				{
					// Expected under Mono: the icons plist reader needs WPF's PresentationCore,
					// which Mono lacks, so the icon handler fails and every icon is null here.
				}
				MBReg.init();
				MBExecutor.init();
				MBEngine.init();
			}
		}
	}

	static class TempDir
	{
		public static string Create()
		{
			string path = Path.Combine(Path.GetTempPath(), "mbtest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
