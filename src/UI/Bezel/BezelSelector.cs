using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MightyBox.UI.Bezel
{
    /// <summary>
    /// One of the launcher's three selectors: the icon and title of its item, framed when it has
    /// focus, or the text box of text mode.
    /// </summary>
    public partial class BezelSelector : UserControl, ISelector
    {
        public BezelSelector()
        {
            InitializeComponent();
        }

        #region ISelector Members

        public void reset()
        {
            setTextMode(false);
            setSelected(false);
            setSelectedItem(null);
        }

        public void setSelected(bool isSelected)
        {
            border.BorderBrush = isSelected ? Brushes.White : Brushes.Transparent;
            border.Background = isSelected ? new SolidColorBrush(Color.FromArgb(0x40, 0xFF, 0xFF, 0xFF)) : Brushes.Transparent;
        }

        public TextBox getTextComponenet()
        {
            return textBox;
        }

        public void setTextMode(bool isTextMode)
        {
            textBox.Visibility = isTextMode ? Visibility.Visible : Visibility.Collapsed;
            itemPanel.Visibility = isTextMode ? Visibility.Collapsed : Visibility.Visible;
        }

        public void setSelectedItem(Core.MBItem item)
        {
            DataContext = item;
        }

        #endregion
    }
}
