using System.Collections.Generic;

namespace MightyBox.UI
{
    /// <summary>
    /// The results list of the focused selector.
    /// </summary>
    public interface IListSelector
    {
        void setAvailableSelections(List<Core.MBItem> items);
        void setSelectedItem(Core.MBItem nextItem);
        bool MyIsVisible { get; set; }
    }
}
