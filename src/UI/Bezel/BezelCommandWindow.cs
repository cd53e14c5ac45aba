using System.Windows;

namespace MightyBox.UI.Bezel
{
    /// <summary>
    /// The launcher window: the subject, action and parameter selectors side by side, and the
    /// results list placed under them.
    /// </summary>
    public partial class BezelCommandWindow : ICommandWindow
    {
        private readonly BezelSelector[] selectors;
        private readonly BezelListSelector listSelector;

        public BezelCommandWindow()
        {
            InitializeComponent();

            // Indexed by MBSelectionManager's SUBJECT_SELECTOR, ACTION_SELECTOR and PARAM_SELECTOR.
            selectors = new[] { subjectSelector, actionSelector, paramSelector };
            // The list must not take the keyboard from the launcher when it shows.
            listSelector = new BezelListSelector { ShowActivated = false };
        }

        #region ICommandWindow Members

        public bool isLauncherVisible()
        {
            return IsVisible;
        }

        public void setLauncherVisible(bool isVisible)
        {
            if (isVisible)
            {
                Show();
                Activate();
                Focus();
            }
            else
            {
                Hide();
            }
        }

        public IListSelector getListSelector()
        {
            return listSelector;
        }

        public ISelector getSelector(int selectorId)
        {
            return selectors[selectorId];
        }

        public void setListSelectorVisible(bool isVisible)
        {
            if (isVisible)
            {
                listSelector.Left = Left;
                listSelector.Top = Top + ActualHeight;
            }
            listSelector.MyIsVisible = isVisible;
        }

        public bool isListSelectorVisible()
        {
            return listSelector.MyIsVisible;
        }

        public void setParamSelectorVisible(bool isVisible)
        {
            paramSelector.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion
    }
}
