/*
 * Lists a folder as items. itemsFromPath reads the depth, types, shortcut, source-item and filter
 * settings and passes them to scanDirectoryTree. That method walks the tree depth-first and
 * returns items in the order it visits them. Hidden entries are skipped, shortcuts can be swapped
 * for their targets, and entries are kept by type and excluded by regular-expression filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MightyBox.Core.Plugins.FileSystem;
using MightyBox.Utilities;
using MightyBox.Utilities.Windows;
using log4net;
using System.Text.RegularExpressions;
using MightyBox.Configuration;

namespace MightyBox.Core.Elements.FileSystem
{
    class MBDirectoryParser : MBParser
    {
        public List<MBItem> itemsFromPath(string path, MBDictionary settings)
        {
            // Defaults are one level deep, all types, shortcuts left unparsed, the folder itself
            // included and no filters. Types are lowercased so they can match lowercased
            // extensions.
            return scanDirectoryTree(path, settings.get(FSEntryKeys.FolderDepth, 1), settings.get(FSEntryKeys.Types, "*").ToLower(), settings.get(FSEntryKeys.ParseShortcuts, false), settings.get(FSEntryKeys.OmitSourceItem, false), settings.get<string[]>(FSEntryKeys.Filters, null));
        }

        public bool isValidParserForPath(string path, MBDictionary settings)
        {
            return Directory.Exists(path);
        }

        public static List<MBItem> scanDirectoryTree(string path, int depth, string types, bool parseShortcuts, bool omitSourceItem)
        {
            return scanDirectoryTree(path, depth, types, parseShortcuts, omitSourceItem, null);
        }

        /// <summary>
        /// Depth counts levels below path. Depth 0 returns only the folder's own item, or nothing
        /// when it is omitted; depth 1 adds the direct children. Subfolders are scanned with depth
        /// - 1 and omitSourceItem true, since each was already added as a child entry. Example:
        /// depth 2 on a folder returns the folder, its children and its subfolders' children.
        /// </summary>
        public static List<MBItem> scanDirectoryTree(string path, int depth, string types, bool parseShortcuts, bool omitSourceItem, string[] filters)
        {
            List<MBItem> results = new List<MBItem>();
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            if (!omitSourceItem)
            {
                results.Add(FileItem.ItemForPath(directoryInfo));
            }
            if (depth == 0)
            {
                return results;
            }
            foreach (var fsEntry in directoryInfo.GetFileSystemInfos())
            {
                FileSystemInfo fsInfo = fsEntry;
                // if its a hidden folder or files - skip it
                if ((fsInfo.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden)
                    continue;

                string fsPath = fsInfo.FullName;
                bool isDir = isDirectory(fsInfo);
                // Filters exclude entries: an entry whose full path matches any pattern is not
                // added. A matching folder is still descended into.
                bool passesFilters = !isMatch(fsInfo.FullName, filters);
                MBItem item;
                // The shortcut is swapped for a FileSymLinkItem, and fsInfo now points at the
                // target so the type check uses the target's extension. isDir was taken from the
                // shortcut file, so a shortcut to a folder is not descended into.
                if (parseShortcuts && isLink(fsInfo))
                {
                    item = new FileSymLinkItem(fsPath);
                    fsInfo = new FileInfo((item.ResolvedItem as IFileItem).Path);
                }
                else
                {
                    item = FileItem.ItemForPath(fsInfo);
                }
                string ext = MBPaths.GetExtension(fsInfo.FullName);
                // types is matched as a substring. "*" keeps everything, containing "dir" keeps
                // folders, and otherwise the extension must appear anywhere in types.
                if (types.Equals("*") || (types.Contains("dir") && isDirectory(fsInfo)) || (!string.IsNullOrEmpty(ext) && types.Contains(ext.ToLower())))
                {
                    if (passesFilters) results.Add(item);
                }
                if (depth != 0 && isDir)
                {
                    results.AddRange(scanDirectoryTree(fsPath, depth - 1, types, parseShortcuts, true, filters));
                }
            }

            return results;
        }

        private static bool isMatch(string path, string[] filters)
        {
            if (filters == null)
            {
                return false;
            }
            foreach (string filter in filters)
            {
                if (Regex.IsMatch(path, filter, RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        static bool isDirectory(FileSystemInfo fsinfo)
        {
            return (fsinfo.Attributes & FileAttributes.Directory) != 0;
        }

        static bool isLink(FileSystemInfo fsinfo)
        {
            return string.Compare(fsinfo.Extension, ".lnk", true) == 0;
        }
    }
}
