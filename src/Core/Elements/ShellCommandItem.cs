namespace MightyBox.Core.Elements
{
	/// <summary>
	/// An item that stands for a command line, run through the shell when opened.
	/// </summary>
	public class ShellCommandItem : MBItem, IShellCommand
	{
		public string Command { get; set; }
	}
}
