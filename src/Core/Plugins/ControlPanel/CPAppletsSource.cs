/*
 * Provides a fixed set of Control Panel shortcuts as catalog items for the entry that
 * CPAppletsPresets defines. Each item is a ShellCommandItem carrying a control.exe command line,
 * an identifier, a title, a description, and an icon found by a tag under "plugins/cpapplets/".
 * Nothing here queries the system for installed applets: the list is written out in code, so
 * adding or removing an applet means editing the list in subjectsForEntry. The source registers
 * under its own type name, which the preset stores as its ItemSource.
 */
using MightyBox.Core.Elements;

namespace MightyBox.Core.Plugins.ControlPanel
{
    /// <summary>
    /// An item source whose subjects come from a list in code, not from the settings of the catalog
    /// entry it serves.
    /// </summary>
    public class CPAppletsSource : MBItemSource
    {
        /// <summary>
        /// Passing typeof(CPAppletsSource).Name keeps the source name equal to the ItemSource
        /// string in CPAppletsPresets, even if the class is renamed. The preset and the source
        /// therefore match without the same literal being written in two files.
        /// </summary>
        public CPAppletsSource() : base(typeof(CPAppletsSource).Name)
        {
            // Set in the constructor, so the flag already holds when the source is first used.
            isVisible = true;
        }

        /// <summary>
        /// The entry argument is never read, so every call returns the same fourteen applets in the
        /// same order, whatever entry is passed in. A new list with new items is built on each
        /// call, so a caller that edits the list or one of its items leaves later calls unaffected.
        /// </summary>
        public override System.Collections.Generic.List<MBItem> subjectsForEntry(MBCatalogInfo entry)
        {
            // Commands use control.exe forms. "control name.cpl" opens an applet file such as
            // wscui.cpl, appwiz.cpl, access.cpl or desk.cpl. A keyword such as printers, fonts,
            // mouse, keyboard, color, netconnections, userpasswords or date/time opens the
            // matching folder or applet. "control desk.cpl,,0" leaves the applet name between the
            // commas empty and adds a page index. That is why Display Background and Themes both
            // open desk.cpl yet differ in that argument. Every identifier ends in "CPApplet".
            var applets = new System.Collections.Generic.List<MBItem>
                              {
                                  new ShellCommandItem
                                      {
                                          // A bare "Control" with no argument opens the main
                                          // Control Panel window.
                                          Identifier = "controlPanelCPApplet",
                                          Title = "Control Panel",
                                          Description = "Control Panel preference pane",
                                          Command = "Control",
                                          Icon = IconManager.iconForTag("plugins/cpapplets/cp")
                                      },
                                  new ShellCommandItem
                                      {
                                          Identifier = "securityCPApplet",
                                          Title = "Security Center",
                                          Description = "View your current security status",
                                          Command = "control wscui.cpl",
                                          Icon = IconManager.iconForTag("plugins/cpapplets/security")
                                      },
                                  new ShellCommandItem
                                      {
                                          Identifier = "addRemoveProgramsCPApplet",
                                          Title = "Add/Remove Programs",
                                          Description = "Install or remove program and Windows components",
                                          Command = "control appwiz.cpl",
                                          Icon = IconManager.iconForTag("plugins/cpapplets/addRemovePrograms")
                                      },
                                  new ShellCommandItem
                                      {
                                          Identifier = "dateAndTimeCPApplet",
                                          Title = "Date and Time",
                                          Description = "Set the date, time and time zone for your computer",
                                          Command = "control date/time",
                                          Icon = IconManager.iconForTag("plugins/cpapplets/dateAndTime")
                                      },
                                  new ShellCommandItem
                                      {
                                          Identifier = "printersCPApplet",
                                          Title = "Printers and Faxes",
                                          Description = "Shows installed printers and faxes",
                                          Command = "control printers",
                                          Icon = IconManager.iconForTag("plugins/cpapplets/printers")
                                      },
                                  new ShellCommandItem
                                      {
                                          Identifier = "networkConnectionsCPApplet",
                                          Title = "Network Connections",
                                          Description = "Connect to other computers, networks, and the Internet",
                                          Command = "control netconnections",
                                          Icon = IconManager.iconForTag("plugins/cpapplets/networkConnections")
                                      },
                                  new ShellCommandItem
                                      {
                                          Identifier = "fontsCPApplet",
                                          Title = "Fonts",
                                          Description = "Add, change and manage fonts on this computer",
                                          Command = "control fonts",
                                          Icon = IconManager.iconForTag("plugins/cpapplets/fonts")
                                      },
                                  new ShellCommandItem
                                      {
                                          Identifier = "displayBackgroundCPApplet",
                                          Title = "Display Background",
                                          Description = "Change the appearance of your desktop",
                                          Command = "control desk.cpl,,0",
                                          Icon = IconManager.iconForTag("plugins/cpapplets/displayBackground")
                                      },
                                  new ShellCommandItem
                                      {
                                          Identifier = "appearanceCPApplet",
                                          Title = "Appearance",
                                          Description = "Change color schemes and desktop themes",
                                          Command = "control color",
                                          Icon = IconManager.iconForTag("plugins/cpapplets/appearance")
                                      },
                                  new ShellCommandItem
                                      {
                                          Identifier = "userAccountsCPApplet",
                                          Title = "User Accounts",
                                          Description = "Change user accounts settings and passwords",
                                          Command = "control userpasswords",
                                          Icon = IconManager.iconForTag("plugins/cpapplets/userAccounts")
                                      },
                                  new ShellCommandItem
                                      {
                                          Identifier = "displayThemesCPApplet",
                                          Title = "Themes",
                                          Description = "Change desktop themes",
                                          Command = "control desk.cpl",
                                          Icon = IconManager.iconForTag("plugins/cpapplets/displayThemes")
                                      },
                                  new ShellCommandItem
                                      {
                                          Identifier = "accessibilityOptionsCPApplet",
                                          Title = "Accessibility Options",
                                          Description = "Adjust your computer settings for vision, hearing and mobility",
                                          Command = "control access.cpl",
                                          Icon = IconManager.iconForTag("plugins/cpapplets/accessibilityOptions")
                                      },
                                  new ShellCommandItem
                                      {
                                          Identifier = "mouseCPApplet",
                                          Title = "Mouse",
                                          Description = "Customize your mouse settings",
                                          Command = "control mouse",
                                          Icon = IconManager.iconForTag("plugins/cpapplets/mouse")
                                      },
                                  new ShellCommandItem
                                      {
                                          Identifier = "keyboardCPApplet",
                                          Title = "Keyboard",
                                          Description = "Customize your keyboard settings",
                                          Command = "control keyboard",
                                          Icon = IconManager.iconForTag("plugins/cpapplets/keyboard")
                                      }
                              };
            // Nothing here keeps a reference to the list, so the caller owns it. Icon tags reuse
            // each identifier's prefix, such as "mouse" for mouseCPApplet, except the main window,
            // whose tag is "cp".
            return applets;
        }
    }
}
