/*
 * Builds the default file-system catalog tree for the preset system. Four entries use
 * FSSpecialSource and carry only an identifier and a name. The rest use FileSystemSource and hold
 * a Settings dictionary keyed by FSEntryKeys, with a folder path, a folder depth, a parser name
 * and a watch flag, plus type, shortcut and filter options for the start-menu folders. Folder
 * paths are looked up each time getPresets runs, through Environment.GetFolderPath or
 * SHGetSpecialFolderPath, so they follow the current user. The two start-menu entries are not
 * top-level; they sit as children of an Applications group.
 */
using System.Collections.Generic;
using System;
using MightyBox.Utilities;
using MightyBox.Utilities.Windows;

namespace MightyBox.Core.Elements
{
    public class FileSystemPresets : MBPresetsProvider
    {
        public List<MBCatalogInfo> getPresets()
        {
            // Source names come from typeof(...).Name rather than string literals, so renaming a
            // source class keeps these entries pointing at it.
            var FSSourceName = typeof (FileSystemSource).Name;

            // Name fragments handed to both application presets under the Filters key; how they
            // are matched is left to whatever reads that setting. Both entries share this one
            // array instance, so altering it alters the setting of both.
            var systemBlockedNames = new[]
                                         {
                                             "uninstall",
                                             "manual",
                                             "about",
                                             "help",
                                             "readme",
                                             "homepage",
                                             "FAQ",
                                             "safe mode",
                                             "diagnostic mode",
                                             "openGL mode",
                                             "DirectX mode"
                                         };

            // This entry and the next three set no Settings and share FSSpecialSource as their
            // source. Their Identifier and Name are the only values that tell them apart.
            var specialFSObject = new MBCatalogInfo
                                      {
                                          Identifier = "specialFSPreset",
                                          Name = "Special FS Objects",
                                          ItemSource = typeof (FSSpecialSource).Name
                                      };

            var networkShares = new MBCatalogInfo
                                    {
                                        Identifier = "networkSharesPreset",
                                        Name = "Network Shares",
                                        ItemSource = typeof (FSSpecialSource).Name
                                    };

            var sharedFolders = new MBCatalogInfo
                                    {
                                        Identifier = "sharedFoldersPreset",
                                        Name = "Shared Folders",
                                        ItemSource = typeof (FSSpecialSource).Name
                                    };

            var rootDrives = new MBCatalogInfo
                                 {
                                     Identifier = "rootDrivesPreset",
                                     Name = "Root Drives",
                                     ItemSource = typeof (FSSpecialSource).Name
                                 };

            // Desktop and My Documents follow the simple folder pattern: one path, FolderDepth 1,
            // the MBDirectoryParser parser named by string, and WatchTarget on, with no type,
            // shortcut or filter options.
            var desktop = new MBCatalogInfo
                              {
                                  Identifier = "desktopPreset",
                                  Name = "Desktop",
                                  ItemSource = FSSourceName,
                                  Settings =
                                      new MBDictionary
                                          {
                                              {
                                                  FSEntryKeys.Path,
                                                  Environment.GetFolderPath(Environment.SpecialFolder.Desktop)
                                                  },
                                              {FSEntryKeys.FolderDepth, 1},
                                              {FSEntryKeys.Parser, "MBDirectoryParser"},
                                              {FSEntryKeys.WatchTarget, true}
                                          }
                              };

            // SpecialFolder.Personal is the .NET name for the user's My Documents folder.
            var myDocument = new MBCatalogInfo
                                 {
                                     Identifier = "myDocumentsPreset",
                                     Name = "My Documents",
                                     ItemSource = FSSourceName,
                                     Settings =
                                         new MBDictionary
                                             {
                                                 {
                                                     FSEntryKeys.Path,
                                                     Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                                                     },
                                                 {FSEntryKeys.FolderDepth, 1},
                                                 {FSEntryKeys.Parser, "MBDirectoryParser"},
                                                 {FSEntryKeys.WatchTarget, true}
                                             },
                                 };

            // Start-menu entries widen the pattern: FolderDepth -1 in place of 1, Types given as
            // the single string "exe", ParseShortcuts on, and the shared blocked-name filters.
            // This one reads the all-users start menu through CSIDL_COMMON_STARTMENU, taking
            // whatever path SHGetSpecialFolderPath writes into its buffer.
            var allUsersApp = new MBCatalogInfo
                                  {
                                      Identifier = "allUsersApplicationsPreset",
                                      Name = "All Users Applications",
                                      ItemSource = FSSourceName,
                                      Settings =
                                          new MBDictionary
                                              {
                                                  {
                                                      FSEntryKeys.Path,
                                                      WindowsSpecialFolders.getSpecialFolderPath(
                                                          WindowsSpecialFolders.CSIDL_COMMON_STARTMENU)
                                                      },
                                                  {FSEntryKeys.FolderDepth, -1},
                                                  {FSEntryKeys.Types, "exe"},
                                                  {FSEntryKeys.Parser, "MBDirectoryParser"},
                                                  {FSEntryKeys.WatchTarget, true},
                                                  {FSEntryKeys.ParseShortcuts, true},
                                                  {FSEntryKeys.Filters, systemBlockedNames}
                                              }
                                  };

            // Same settings as allUsersApp except the folder: CSIDL_STARTMENU, the current user's
            // own start menu.
            var usersApp = new MBCatalogInfo
                               {
                                   Identifier = "userApplicationsPreset",
                                   Name = "User Applications",
                                   ItemSource = FSSourceName,
                                   Settings =
                                       new MBDictionary
                                           {
                                               {
                                                   FSEntryKeys.Path,
                                                   WindowsSpecialFolders.getSpecialFolderPath(
                                                       WindowsSpecialFolders.CSIDL_STARTMENU)
                                                   },
                                               {FSEntryKeys.FolderDepth, -1},
                                               {FSEntryKeys.Types, "exe"},
                                               {FSEntryKeys.Parser, "MBDirectoryParser"},
                                               {FSEntryKeys.WatchTarget, true},
                                               {FSEntryKeys.ParseShortcuts, true},
                                               {FSEntryKeys.Filters, systemBlockedNames}
                                           }
                               };


            // A grouping node with no ItemSource or Settings that only holds the two start-menu
            // entries, user first. Those two are reached through this Children list alone, because
            // the returned top-level list does not include them.
            var applications = new MBCatalogInfo
                                   {
                                       Identifier = "applicationsPreset",
                                       Name = "Applications",
                                       Children = new List<MBCatalogInfo> {usersApp, allUsersApp},
                                   };

            // The profile root via CSIDL_PROFILE, with the simple depth-1 settings plus
            // ParseShortcuts but no Types or Filters, so shortcut parsing is not limited to the
            // start-menu presets.
            var userHome = new MBCatalogInfo
                               {
                                   Identifier = "userHomePreset",
                                   Name = "User Home",
                                   ItemSource = FSSourceName,
                                   Settings =
                                       new MBDictionary
                                           {
                                               {
                                                   FSEntryKeys.Path,
                                                   WindowsSpecialFolders.getSpecialFolderPath(
                                                       WindowsSpecialFolders.CSIDL_PROFILE)
                                                   },
                                               {FSEntryKeys.FolderDepth, 1},
                                               {FSEntryKeys.Parser, "MBDirectoryParser"},
                                               {FSEntryKeys.WatchTarget, true},
                                               {FSEntryKeys.ParseShortcuts, true}
                                           },
                               };

            // The order of this list is the top-level order of the presets: shared folders,
            // network shares, special objects and root drives first, then Desktop, My Documents,
            // the Applications group and User Home. Each call returns new objects.
            return MBUtils.listOf(sharedFolders,networkShares,specialFSObject,rootDrives,desktop, myDocument, applications, userHome);
        }
    }
}
