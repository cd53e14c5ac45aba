using System.Windows;

namespace MightyBox.Utilities
{
	public static class Dialogs
	{
		public static void ShowError(string message)
		{
			// Modal: returns only after the user closes the box.
			MessageBox.Show(message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
		}
	}
}
