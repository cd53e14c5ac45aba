namespace MightyBox.Core.Plugins.Web
{
	/// <summary>
	/// A web address; its identifier and title are the URL.
	/// </summary>
	public class URLItem : MBItem
	{
		public URLItem(string url) : base(url)
		{
			URL = Title = url;
		}

		public string URL { get; set; }
	}
}
