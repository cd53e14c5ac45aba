using System.Collections.Generic;
using System.IO;
using MightyBox.Core.Elements.FileSystem;
using MightyBox.Core.Plugins.FileSystem;
using Microsoft.Win32;

namespace MightyBox.Core.Elements
{
    /// <summary>
    /// Gives the file-system objects that are not a folder's contents; the preset's Identifier
    /// says which: drives, network drives, shared folders or My Computer.
    /// </summary>
    public class FSSpecialSource : MBItemSource
    {
        private const string SharesKey = @"SYSTEM\CurrentControlSet\Services\LanmanServer\Shares";

        public FSSpecialSource() : base(typeof(FSSpecialSource).Name)
        {
            isVisible = true;
        }

        public override List<MBItem> subjectsForEntry(MBCatalogInfo entry)
        {
            switch (entry.Identifier)
            {
                case "rootDrivesPreset":
                    return MyComputerProxyItem.driveItems(drive => true);
                case "networkSharesPreset":
                    return MyComputerProxyItem.driveItems(drive => drive.DriveType == DriveType.Network);
                case "sharedFoldersPreset":
                    return sharedFolders();
                case "specialFSPreset":
                    return new List<MBItem> { MyComputerProxyItem.Instance };
            }
            return new List<MBItem>();
        }

        /// <summary>
        /// Each value under the LanmanServer Shares key is one share, a list of lines one of which
        /// is "Path=...".
        /// </summary>
        private static List<MBItem> sharedFolders()
        {
            var items = new List<MBItem>();
            using (RegistryKey shares = Registry.LocalMachine.OpenSubKey(SharesKey))
            {
                if (shares == null)
                    return items;
                foreach (string name in shares.GetValueNames())
                {
                    var lines = shares.GetValue(name) as string[];
                    if (lines == null)
                        continue;
                    foreach (string line in lines)
                    {
                        if (line.StartsWith("Path=") && Directory.Exists(line.Substring(5)))
                            items.Add(FileItem.ItemForPath(line.Substring(5)));
                    }
                }
            }
            return items;
        }
    }
}
