namespace MightyBox.UI
{
    /// <summary>
    /// The launcher: three selectors (subject, action, parameter) and the results list under them.
    /// </summary>
    public interface ICommandWindow
    {
        bool isLauncherVisible();
        void setLauncherVisible(bool isVisible);
        IListSelector getListSelector();
        ISelector getSelector(int selectorId);
        void setListSelectorVisible(bool isVisible);
        bool isListSelectorVisible();
        void setParamSelectorVisible(bool isVisible);
    }
}
