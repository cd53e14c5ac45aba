using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MightyBox.Core.Elements.FileSystem
{
    /// <summary>
    /// The root of the file tree: its children are the ready drives, and it has no parent.
    /// </summary>
    internal class MyComputerProxyItem : MBItem
    {
        private static MyComputerProxyItem instance;

        private MyComputerProxyItem() : base("MyComputer")
        {
            Title = "My Computer";
            Description = "The drives of this computer";
            Icon = IconManager.iconForTag("core/fs/MyComputer");
            HasChildren = true;
        }

        public static MyComputerProxyItem Instance
        {
            get
            {
                if (instance == null)
                    instance = new MyComputerProxyItem();
                return instance;
            }
        }

        public override List<MBItem> Children
        {
            get { return driveItems(drive => true); }
        }

        /// <summary>
        /// A DriveItem for each ready drive that the filter accepts.
        /// </summary>
        public static List<MBItem> driveItems(Func<DriveInfo, bool> filter)
        {
            return DriveInfo.GetDrives()
                .Where(drive => drive.IsReady && filter(drive))
                .Select(drive => (MBItem) new DriveItem(drive))
                .ToList();
        }
    }
}
