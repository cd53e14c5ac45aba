using System.Windows;
using System.Windows.Input;

namespace MightyBox.Core
{
	/// <summary>
	/// Passes on the keys and text typed into the registered elements. It listens to the Preview
	/// events, so a handler that sets e.Handled stops the key before the element gets it.
	/// </summary>
	public class MBInputManager
	{
		private static MBInputManager instance;

		public event KeyEventHandler KeyDown;
		public event TextCompositionEventHandler TextComposition;

		private MBInputManager()
		{
		}

		public static void init()
		{
			if (instance == null)
				instance = new MBInputManager();
		}

		public static MBInputManager getInstance()
		{
			init();
			return instance;
		}

		public void AddTextInputElement(UIElement element)
		{
			element.PreviewKeyDown += (sender, e) => {
				if (KeyDown != null)
					KeyDown(sender, e);
			};
			element.PreviewTextInput += (sender, e) => {
				if (TextComposition != null)
					TextComposition(sender, e);
			};
		}
	}
}
