/*
 * A WPF window listing the candidate items, with the current query in upper case and an "n of
 * total" footer. Picking an item in the list reports it to MBSelectionManager for the focused
 * selector, while setSelectedItem moves the highlight from outside. MyIsVisible shows and hides
 * the window, and the window can be dragged by its body.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace MightyBox.UI.Bezel
{
    public partial class BezelListSelector : IListSelector
    {
        private System.Windows.Media.Animation.Storyboard fadeOutAnimation;
        private System.Windows.Media.Animation.Storyboard fadeInAnimation;
        private bool myIsVisible;

        public BezelListSelector()
        {
            InitializeComponent();

            // FindResource throws if either storyboard key is missing, so both must be defined in
            // the window's resources.
            this.fadeOutAnimation =
                (System.Windows.Media.Animation.Storyboard) this.FindResource("WinFadeOutAnimation");
            this.fadeInAnimation = (System.Windows.Media.Animation.Storyboard) this.FindResource("WinFadeInAnimation");

            this.fadeOutAnimation.Completed += onFadeOutAnimationCompleted;
            this.fadeInAnimation.Completed += onFadeInAnimationCompleted;

            MouseLeftButtonDown += onMouseLeftButtonDown;
            itemsListBox.SelectionChanged += itemsListBox_SelectionChanged;
            Core.MBQueryManager.getInstance().QueryChanged += onQueryChanged;
        }

        private void onQueryChanged(string queryStr)
        {
            queryLbl.Text = queryStr.ToUpper();
        }

        private void itemsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changes made while hidden, or changes that only clear the selection, are ignored;
            // otherwise the first added item becomes the selected item of the focused selector.
            if (!MyIsVisible || e.AddedItems.Count==0)
                return;
            var selectorIndex = Core.MBSelectionManager.Instance.FocusedSelector;
            Core.MBSelectionManager.Instance.setSelectedItem(selectorIndex, (Core.MBItem) e.AddedItems[0]);
        }

        private void onMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }


        #region IListSelector Members

        public void setAvailableSelections(List<Core.MBItem> items)
        {
            itemsListBox.ItemsSource = items;
        }

        public void setSelectedItem(Core.MBItem nextItem)
        {
            itemsListBox.SelectedItem = nextItem;
            itemsListBox.ScrollIntoView(nextItem);
            // SelectedIndex is zero-based, so the third of five items reads "3 of 5".
            listFooter.Text = (itemsListBox.SelectedIndex + 1) + " of " + itemsListBox.Items.Count;
        }

        public bool MyIsVisible
        {
            get { return myIsVisible; }
            // Hiding only sets Opacity to 0 and clears Topmost. Visibility is switched to Visible
            // when showing but never reset, so the window stays in place while transparent.
            set
            {
                myIsVisible = value;
                Opacity = myIsVisible ? 1 : 0;
                if (myIsVisible && !IsVisible)
                    Visibility = System.Windows.Visibility.Visible;
                Topmost = myIsVisible;
            }
        }

        #endregion

        #region animation events

        private void onFadeOutAnimationCompleted(object sender, System.EventArgs e)
        {
        }

        private void onFadeInAnimationCompleted(object sender, System.EventArgs e)
        {
            // Passing null removes the animations on these properties, so values set directly,
            // such as the Opacity from MyIsVisible, take effect again.
            BeginAnimation(RenderTransformProperty, null);
            BeginAnimation(OpacityProperty, null);
        }

        #endregion
    }
}
