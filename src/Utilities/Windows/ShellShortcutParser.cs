/*
 * Opens the shortcut file at the given path through the Windows Script Host COM object and returns
 * the target path it points to.
 */
using IWshRuntimeLibrary;

namespace MightyBox.Utilities.Windows
{
    public static class ShellShortcutParser
    {
        public static string parseShortcut(string path)
        {
            var shell = new WshShellClass();
            var shortcut = (IWshShortcut) shell.CreateShortcut(path);
            return shortcut.TargetPath;
        }
    }
}
