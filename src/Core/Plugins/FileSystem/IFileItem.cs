namespace MightyBox.Core.Plugins.FileSystem
{
	public interface IFileItem
	{
		/// <summary>
		/// FileItemHandler casts items to this interface to get their path.
		/// </summary>
		string Path { get; }
	}
}
