/*
 * Represents a shortcut file as an item standing for its target. The constructor resolves the
 * shortcut once, and Icon and ResolvedItem both hand back the target's item.
 */
using MightyBox.Core.Plugins.FileSystem;
using MightyBox.Utilities;
using MightyBox.Utilities.Windows;
using System;
using System.IO;

namespace MightyBox.Core.Elements.FileSystem
{
	public class FileSymLinkItem : MBItem
	{
        string linkPath;
        MBItem resolvedItem;

        public FileSymLinkItem(string path) : base(path)
        {
            linkPath = path;
            // The MSI parser is tried first, and the shell parser only when that returns null. If
            // neither result exists as a file or folder, the shortcut path itself becomes the
            // target.
            String linkResolvedPath = MsiShortcutParser.ParseShortcut(path) ?? ShellShortcutParser.parseShortcut(path);
            if (!File.Exists(linkResolvedPath) && !Directory.Exists(linkResolvedPath))
            {
                linkResolvedPath = path;
            }
            Title = Path.GetFileNameWithoutExtension(path);
            Description = linkResolvedPath;
            resolvedItem = FileItem.ItemForPath(linkResolvedPath);
        }
        public override Uri Icon
        {
            get
            {
                return ResolvedItem.Icon;
            }
        }

        public override MBItem ResolvedItem
        {
            get
            {
                return resolvedItem;
            }
        }
	}
}
