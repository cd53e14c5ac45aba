using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MightyBox.Core.Plugins.FileSystem
{
	/// <summary>
	/// The file tree: a directory's children are its entries that are not hidden, an item's parent
	/// is its directory.
	/// </summary>
	public class FileItemHandler : MBObjectHandler
	{
		public bool objectHasChildren(MBItem item)
		{
			return Directory.Exists(((IFileItem) item).Path);
		}

		public bool loadChildrenForObject(MBItem item)
		{
			return true;
		}

		public List<MBItem> childrenForObject(MBItem item)
		{
			var dir = new DirectoryInfo(((IFileItem) item).Path);
			return dir.GetFileSystemInfos()
				.Where(info => (info.Attributes & FileAttributes.Hidden) == 0)
				.Select(info => (MBItem) FileItem.ItemForPath(info))
				.ToList();
		}

		public MBItem parentOfObject(MBItem item)
		{
			var parent = Directory.GetParent(((IFileItem) item).Path);
			return parent == null ? null : FileItem.ItemForPath(parent);
		}
	}
}
