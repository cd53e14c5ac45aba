using System.Windows.Controls;

namespace MightyBox.UI
{
    /// <summary>
    /// One selector of the launcher: shows its item, or a text box in text mode.
    /// </summary>
    public interface ISelector
    {
        void reset();
        void setSelected(bool isSelected);
        TextBox getTextComponenet();
        void setTextMode(bool isTextMode);
        void setSelectedItem(Core.MBItem item);
    }
}
