/*
 * Turns a drive into a browsable catalog item. Its path is the drive root, its title is the volume
 * label or drive type, its description is used versus total space, and its parent is always the My
 * Computer proxy item.
 */
using System.IO;
using MightyBox.Core;
using MightyBox.Utilities;

namespace MightyBox.Core.Elements.FileSystem
{
    internal class DriveItem : Plugins.FileSystem.FileItem
    {
        public DriveItem(string path) : this(new DriveInfo(path))
        {}

        public DriveItem(DriveInfo driveInfo)
        {
            Identifier = path = driveInfo.RootDirectory.FullName;
            // Trailing separators are stripped, so a drive named "C:\" shows as "C:".
            Title = driveInfo.Name.Trim(new[] {'/', '\\'});
            // A label "Data" gives "Data (C:)"; an unlabeled fixed drive gives "Local Disk (C:)".
            if (!string.IsNullOrEmpty(driveInfo.VolumeLabel))
                Title = driveInfo.VolumeLabel + " (" + Title + ")";
            else
                Title = getTypeStr(driveInfo.DriveType) + " (" + Title + ")";
            // Used space is total minus free, and both are formatted by MBUtils.ToFileSize.
            Description = "Used Space: " + MBUtils.ToFileSize(driveInfo.TotalSize - driveInfo.TotalFreeSpace) + " of " +
                          MBUtils.ToFileSize(driveInfo.TotalSize);
            Icon = IconManager.iconForTag("core/fs/" + driveInfo.DriveType);
            HasChildren = true;
        }

        public override MBItem Parent
        {
            get { return MyComputerProxyItem.Instance; }
        }

        /// <summary>
        /// Maps DriveType to display words; values not listed, such as NoRootDirectory, read
        /// "Unknown".
        /// </summary>
        private string getTypeStr(DriveType driveType)
        {
            switch (driveType)
            {
                case DriveType.CDRom:
                    return "CDRom";
                case DriveType.Fixed:
                    return "Local Disk";
                case DriveType.Removable:
                    return "Removable Disk";
                case DriveType.Network:
                    return "Network Drive";
                case DriveType.Ram:
                    return "RAM Disk";
                default:
                    return "Unknown";
            }
        }
    }
}
