namespace MightyBox.Core
{
	/// <summary>
	/// Plain text typed or pasted by the user; its identifier and title are the text.
	/// </summary>
	public class TextItem : MBItem, ITextItem
	{
		public TextItem(string text) : base(text)
		{
			Title = text;
		}

		public string Text
		{
			get { return Identifier; }
		}
	}
}
