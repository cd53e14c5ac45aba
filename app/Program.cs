using System;
using log4net.Config;

namespace MightyBox
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			// log4net gets a console appender here, before any logger in the program is used.
			BasicConfigurator.Configure();
			new MBMain();
		}
	}
}
