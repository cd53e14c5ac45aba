/*
 * String keys for the Settings dictionary of file-system catalog entries, as FileSystemPresets
 * fills it; note that Filters is stored under "filter".
 */
namespace MightyBox.Core.Elements
{
    public abstract class FSEntryKeys
    {
        public const string Path = "path";
        public const string Parser = "parser";
        public const string FolderDepth = "folderDepth";
        public const string Types = "types";
        public const string ParseShortcuts = "parseShortcuts";
        public const string OmitSourceItem = "omitSourceItem";
        public const string WatchTarget = "watchTarget";
        public const string Filters = "filter";
    }
}
