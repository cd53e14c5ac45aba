namespace MightyBox.Core.Elements
{
	/// <summary>
	/// Implemented by items that carry a command line, such as ShellCommandItem.
	/// </summary>
	public interface IShellCommand
	{
		string Command { get; }
	}
}
