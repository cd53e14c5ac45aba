namespace MightyBox.Core
{
	/// <summary>
	/// Implemented by TextItem, whose Text is its Identifier.
	/// </summary>
	public interface ITextItem
	{
		string Text { get; }
	}
}
