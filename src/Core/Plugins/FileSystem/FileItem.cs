using System.IO;
using MightyBox.Core.Elements.FileSystem;

namespace MightyBox.Core.Plugins.FileSystem
{
	/// <summary>
	/// A file or directory. Identifier and Description are the full path, Title the name; the
	/// shared FileItemHandler gives its children and parent.
	/// </summary>
	public class FileItem : MBItem, IFileItem
	{
		private static readonly MBObjectHandler fileHandler = new FileItemHandler();

		protected string path;

		protected FileItem()
		{
			Handler = fileHandler;
		}

		private FileItem(FileSystemInfo info) : this()
		{
			Identifier = Description = path = info.FullName;
			Title = info.Name;
			Icon = IconManager.iconForPath(path);
		}

		public string Path
		{
			get { return path; }
		}

		public static FileItem ItemForPath(string path)
		{
			if (Directory.Exists(path))
				return ItemForPath(new DirectoryInfo(path));
			return ItemForPath(new FileInfo(path));
		}

		/// <summary>
		/// A drive root gives a DriveItem.
		/// </summary>
		public static FileItem ItemForPath(FileSystemInfo info)
		{
			var dir = info as DirectoryInfo;
			if (dir != null && dir.Parent == null)
				return new DriveItem(dir.FullName);
			return new FileItem(info);
		}
	}
}
