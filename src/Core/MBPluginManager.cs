/*
 * Wraps the Mono.Addins manager in one lazily created instance. init, or the Instance getter,
 * constructs it on first use, initializing the add-in system from the plugins path and hooking
 * load events into the log. updateRegistry rescans the add-ins and reports progress through
 * RegLogObserver.
 */
using System;
using Mono.Addins;
using log4net;
using MightyBox.Utilities;

namespace MightyBox.Core
{
	public class MBPluginManager
	{
		static readonly ILog log = LogManager.GetLogger(typeof(MBPluginManager));
		static MBPluginManager instance;

		private MBPluginManager() {
			log.Info("Initiating plugin manager");
			AddinManager.Initialize(MBPaths.PluginsPath);
			AddinManager.AddinLoadError += AddinManager_AddinLoadError;
			AddinManager.AddinLoaded += AddinManager_AddinLoaded;
		}
		
		public void updateRegistry () {
			AddinManager.Registry.Update (new RegLogObserver ());
		}

		/// <summary>
		/// Sends every registry message, warning and error to debug logging. It never reports
		/// itself as canceled.
		/// </summary>
		class RegLogObserver : IProgressStatus
		{
			public void Cancel ()
			{
			}

			public bool IsCanceled
			{
				get { return false; }
			}

			public void Log (string msg)
			{
				log.Debug (msg);
			}

			public int LogLevel
			{
				get { return 1; }
			}

			public void ReportError (string msg, System.Exception exception)
			{
				log.Debug (msg, exception);
			}

			public void ReportWarning (string msg)
			{
				log.Debug (msg);
			}

			public void SetMessage (string msg)
			{
				log.Debug (msg);
			}

			public void SetProgress (double progress)
			{
				log.Debug ("Progress: " + progress);
			}
		}

		void AddinManager_AddinLoadError(object sender, AddinErrorEventArgs args)
		{
			// The error dialog appears only when debug logging is enabled; the error is logged
			// either way.
			if (log.IsDebugEnabled) {
				Dialogs.ShowError("Error loading addin: " + args.AddinId + "\n" + args.Exception);
			}
		
			log.Error("Error loading addin: " + args.AddinId, args.Exception);
		}

		void AddinManager_AddinLoaded(object sender, AddinEventArgs e)
		{
			log.Info("Addin loaded: " + e.AddinId);
		}

		public static void init() {
			if (instance == null) {
				instance = new MBPluginManager ();
			}
		}
		
		public static MBPluginManager Instance {
			get {
				init ();
				return instance;
			}
		}
	}
}
