using System.Collections.Generic;
using System.IO;
using MightyBox.Core.Plugins.FileSystem;
using MightyBox.Utilities;

namespace MightyBox.Core.Elements
{
    /// <summary>
    /// Gives the items of a folder: the entry's Settings name the path and the parser that reads it.
    /// </summary>
    public class FileSystemSource : MBItemSource
    {
        public FileSystemSource() : base(typeof(FileSystemSource).Name)
        {
            isVisible = true;
        }

        public override List<MBItem> subjectsForEntry(MBCatalogInfo entry)
        {
            MBDictionary settings = entry.Settings;
            string path = MBPaths.resolveEnvVars(settings.get<string>(FSEntryKeys.Path, ""));
            MBParser parser = MBReg.Instance.getParser(settings.get<string>(FSEntryKeys.Parser, null));
            if (parser == null || !parser.isValidParserForPath(path, settings))
                return new List<MBItem>();
            return parser.itemsFromPath(path, settings);
        }

        /// <summary>
        /// Text that is an existing path stands for that file or folder.
        /// </summary>
        public override MBItem representedObjectForEditingString(string text)
        {
            if (File.Exists(text) || Directory.Exists(text))
                return FileItem.ItemForPath(text);
            return null;
        }
    }
}
