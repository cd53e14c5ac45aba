/*
 * An action that opens a URL item's address by passing it to Process.Start and shows any failure
 * in a message box.
 */
using System.Diagnostics;
using MightyBox.Core;
using MightyBox.Core.Plugins;
using System;
using MightyBox.Core.Plugins.Web;
using Microsoft.Win32;
using System.Windows;

namespace MightyBox.misc
{
    class OpenURLAction : MBAction
    {
        public static String DefaultBrowserPath;

        /// <summary>
        /// Reads the default value of HKEY_CLASSES_ROOT\http\shell\open\command once per process;
        /// DefaultBrowserPath stays null when that key is absent.
        /// </summary>
        static OpenURLAction()
        {
            var keyPath = "http\\shell\\open\\command";
            using (var regKey = Registry.ClassesRoot.OpenSubKey(keyPath, false))
            {
                if (regKey != null)
                    DefaultBrowserPath = (string)regKey.GetValue(null, null);
            }
        }

        public OpenURLAction()
        {
            this.Title = "Open URL";
            this.Description = "Open web page in browser";
            this.Icon = new System.Uri("/MightyBoxLib;component/resources/Icons/defaultAction.png", System.UriKind.Relative);
            this.Action = openURLAction;
        }

        public MBItem openURLAction(MBItem subject, MBItem param)
        {
            // The subject must be a URLItem; any other type throws here, outside the try block.
            var url = ((URLItem)subject).URL;

            try
            {
                Process.Start(url);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // Returns null whether or not the launch worked.
            return null;
        }
    }
}
