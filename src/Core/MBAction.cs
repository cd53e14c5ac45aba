/*
 * An item that can be run: it pairs an MBActionDelegate with its provider and display options, and
 * performAction calls that delegate.
 */
namespace MightyBox.Core
{
    public class MBAction : MBItem
    {
        public delegate MBItem MBActionDelegate(MBItem subject, MBItem param);

        public MBActionDelegate Action { get; set; }
        public MBActionProvider Provider { get; set; }
        public bool DisplaysResult { get; set; }
        public int Rank { get; set; }
        public bool ReveseArgs { get; set; }
        public bool IsParamRequired { get; set; }

        public MBAction()
        {
        }

        public MBAction(string identifier) : base(identifier)
        {
        }

        #region opertaions methods

        /// <summary>
        /// Passes subject and param unchanged to Action and returns whatever it returns, so Action
        /// must be set first.
        /// </summary>
        public MBItem performAction(MBItem subject, MBItem param)
        {
            return Action(subject, param);
        }

        #endregion
    }
}
