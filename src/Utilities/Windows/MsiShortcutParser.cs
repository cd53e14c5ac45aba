using System.Runtime.InteropServices;
using System.Text;

namespace MightyBox.Utilities.Windows
{
    /// <summary>
    /// Reads the target of an advertised (Windows Installer) shortcut through msi.dll.
    /// </summary>
    public static class MsiShortcutParser
    {
        private const int MaxGuidLength = 38;
        private const int MaxPathLength = 1024;
        private const int InstallStateLocal = 3;

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern uint MsiGetShortcutTarget(string targetFile, StringBuilder productCode, StringBuilder featureId, StringBuilder componentCode);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiGetComponentPath(string productCode, string componentCode, StringBuilder path, ref int pathLength);

        /// <summary>
        /// The installed path of the shortcut's component, or null when the shortcut is not an
        /// advertised one or the component is not installed locally.
        /// </summary>
        public static string ParseShortcut(string path)
        {
            var product = new StringBuilder(MaxGuidLength + 1);
            var feature = new StringBuilder(MaxGuidLength + 1);
            var component = new StringBuilder(MaxGuidLength + 1);
            if (MsiGetShortcutTarget(path, product, feature, component) != 0)
                return null;

            int pathLength = MaxPathLength;
            var target = new StringBuilder(pathLength);
            if (MsiGetComponentPath(product.ToString(), component.ToString(), target, ref pathLength) != InstallStateLocal)
                return null;
            return target.ToString();
        }
    }
}
