namespace MightyBox.Core
{
	public enum SearchMode
	{
		/// <summary>
		/// The only mode; its value is 0, the enum's default.
		/// </summary>
		Filter
	}
}
