/*
 * Starts the application. The constructor initializes the core managers in a fixed order and
 * refreshes the add-in registry once they exist. It then runs the message loop with the command
 * window as the main window, so closing that window ends the app.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MightyBox.UI;
using log4net;
using Microsoft.Win32;
using System.Threading;
using MightyBox.Utilities;
using MightyBox.Core.Plugins.FileSystem;
using MightyBox.Configuration;
using MightyBox.Core.Elements.FileSystem;
using System.Windows.Forms;
using MightyBox.UI.Bezel;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using Mono.Addins;

namespace MightyBox
{
	public class MBMain : System.Windows.Application
	{
		static readonly ILog log = LogManager.GetLogger(typeof(MBMain));
		public static BezelCommandWindow cmdWin;

		public MBMain() : base()
		{
			Thread.CurrentThread.Name = "main";
			log.Info("MightyBox started");

			Core.MBPaths.init ();
			Core.MBPluginManager.init ();
			Core.IconManager.init ();
			Core.MBReg.init ();
			Core.MBExecutor.init ();
			Core.MBInputManager.init ();
			Core.MBQueryManager.init ();
			Core.MBEngine.init ();
			Core.MBSelectionManager.init ();
			Core.MBPluginManager.Instance.updateRegistry ();

			cmdWin = new MightyBox.UI.Bezel.BezelCommandWindow();
			cmdWin.Loaded += new RoutedEventHandler(cmdWin_Loaded);
			SystemEvents.PowerModeChanged += onPowerModeChanged;
			ShutdownMode = ShutdownMode.OnMainWindowClose;
			Exit += new ExitEventHandler(MBMain_Exit);
			// Run blocks until the application shuts down, so the constructor does not return
			// while the app is open.
			Run(cmdWin);
		}

		void onPowerModeChanged (object sender, PowerModeChangedEventArgs e)
		{
		}

		void cmdWin_Loaded(object sender, RoutedEventArgs e)
		{
			// Runs once the window is laid out. It shifts the window up by 150 units and only then
			// registers it with the selection manager.
			cmdWin.Top -= 150;
			
			Core.MBSelectionManager.Instance.registerCommandWindow(cmdWin);
		}
		
		void MBMain_Exit(object sender, ExitEventArgs e)
		{
			log.Info("MightyBox ended");
		}
	}
}
