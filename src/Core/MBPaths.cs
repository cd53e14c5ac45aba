using System;
using System.IO;

namespace MightyBox.Core
{
	/// <summary>
	/// The program's folders and small path helpers.
	/// </summary>
	public static class MBPaths
	{
		public static string PluginsPath
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MightyBox", "Plugins"); }
		}

		public static string Desktop
		{
			get { return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory); }
		}

		public static void init()
		{
			Directory.CreateDirectory(PluginsPath);
		}

		/// <summary>
		/// The extension without its dot, or null when the path has none.
		/// </summary>
		public static string GetExtension(string path)
		{
			string ext = Path.GetExtension(path);
			return string.IsNullOrEmpty(ext) ? null : ext.Substring(1);
		}

		public static string resolveEnvVars(string s)
		{
			return Environment.ExpandEnvironmentVariables(s);
		}

		/// <summary>
		/// Strips surrounding quotes and whitespace; a bare name stays a bare name.
		/// </summary>
		public static string normalizePath(string exe)
		{
			return exe.Trim().Trim('"').Trim();
		}
	}
}
