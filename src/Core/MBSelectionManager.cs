/*
 * Coordinates the command window's subject, action and parameter selectors as one process-wide
 * instance. Query changes from MBQueryManager filter or search the focused selector's current
 * catalog; choosing a subject ranks its actions, and choosing an action loads its parameters and
 * decides whether two or three selectors take part. Keys from MBInputManager move between
 * selectors and items and enter text mode, where typed text becomes the selected item, or tree
 * mode, where the catalog is a child list being browsed. registerCommandWindow must come before
 * any of this, as nearly every path uses the launcher. Return runs the chosen action on a
 * background worker and feeds its result back as the new subject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel;
using System.Threading;
using System.Timers;

using ManagedWinapi;

using MightyBox.Utilities;
using MightyBox.Core.Elements;
using MightyBox.Core.Plugins.FileSystem;
using MightyBox.Core.Elements.FileSystem;
using MightyBox.UI;

using Timer = System.Timers.Timer;


namespace MightyBox.Core {
	public class MBSelectionManager
	{

		#region Constants
		/// <summary>
		/// Slot indexes into the three-slot arrays below and ids passed to the launcher's
		/// getSelector.
		/// </summary>
		public const int SUBJECT_SELECTOR = 0, ACTION_SELECTOR = 1, PARAM_SELECTOR = 2;
		/// <summary>
		/// Milliseconds the result list waits after the last query change before it opens.
		/// </summary>
		public const long LIST_OPEN_DELAY = 1500;
		/// <summary>
		/// Least milliseconds between starting a command and showing the window again with its
		/// result.
		/// </summary>
		public const long COMMAND_WIN_REOPEN_MIN_DELAY = 600;

		#endregion

		#region Singleton init

		static MBSelectionManager instance;

		/// <summary>
		/// Each of these arrays has one slot per selector, indexed by the constants above.
		/// </summary>
		protected MBItem[] selectedItems;
		protected List<MBItem>[] selectorItems;
		protected string[] selectorsQueries;
		/// <summary>
		/// Placeholder subject selected whenever a command window is registered.
		/// </summary>
		public static MBItem SearchStartItem; 

		/// <summary>
		/// -1 until a selector first gets focus, so no earlier selector is deselected then.
		/// </summary>
		int focusedSelector = -1;
		/// <summary>
		/// What queries search in each selector: the full engine catalog, the ranked action list,
		/// or in tree mode the browsed child list.
		/// </summary>
		private List<MBItem>[] currentCatalog;
		private bool isTextMode = false;
		protected bool isTreeMode = false;
		SearchMode searchMode;

		MightyBox.UI.ICommandWindow launcher;
		/// <summary>
		/// 2, or 3 when the selected action requires a parameter; Tab cycles modulo this count.
		/// </summary>
		int numOfSelectors = 2;

		public delegate void selectedItemChangedDelegate(int selectorId, MBItem item);
		public event selectedItemChangedDelegate selectedItemChanged;

		public delegate void commandSelectedDelegate(MBItem[] selectedItems, string[] corresponsingQueries);
		public event commandSelectedDelegate commandSelected;

		public delegate void focusedSelectorChangedDelegate(int selectorId);
		public event focusedSelectorChangedDelegate focusedSelectorChanged;

		Timer listOpenTimer;
		TextChangedEventHandler textChangedHandler;
		KeyEventHandler textKeyDownHandler;
		// Needed for the quicksilver style behavior in third selector, i.e: when user changes param selectio, we select  its value on text box.
		bool firstEdit;

		/// <summary>
		/// MBEngine must exist and IconManager.init must have run, since the catalog and the search
		/// icon are read here. The event handlers attached at the end use the launcher, so
		/// registerCommandWindow must follow before those events fire.
		/// </summary>
		private MBSelectionManager()
		{
			selectedItems = new MBItem[3];
			selectorItems = new List<MBItem>[3];
			selectorsQueries = new string[3];
			currentCatalog = new List<MBItem>[3];

			focusedSelector = -1;
			numOfSelectors = 2;
			searchMode = SearchMode.Filter;
			currentCatalog[SUBJECT_SELECTOR] = MBEngine.getInstance().getCatalogItems();
			SearchStartItem = new MBItem();
			SearchStartItem.Identifier = "start_search";
			SearchStartItem.Title = "Type to search";
			SearchStartItem.Icon = IconManager.iconForTag("core/search");

			// Timer init
			listOpenTimer = new Timer(LIST_OPEN_DELAY);
			listOpenTimer.Elapsed += listOpenTimer_Elapsed;
			// One-shot: each handled query restarts it instead of letting it repeat.
			listOpenTimer.AutoReset = false;


			initHotkeys();

			// Observe events
			MBQueryManager.getInstance().QueryChanged += queryChanged;
			MBInputManager.getInstance().KeyDown += onKeyDown;
			MBEngine.getInstance().CatalogStatusChanged += onCatalogStatusChanged;
		}

		public static void init()
		{
			// Created on first use; init and Instance return the same object after that.
			if (instance == null)
				instance = new MBSelectionManager();
		}

		public static MBSelectionManager Instance {
			get {
				init();
				return instance;
			}
		}

		private void initHotkeys()
		{
			Hotkey commandStart = new Hotkey();
			commandStart.Ctrl = true;
			commandStart.KeyCode = System.Windows.Forms.Keys.Space;
			commandStart.HotkeyPressed += (object sender, EventArgs e) => {
				this.toggleLauncherVisible();
			};

			Hotkey textEntryCommandStart = new Hotkey();
			textEntryCommandStart.Alt = true;
			textEntryCommandStart.KeyCode = System.Windows.Forms.Keys.Space;
			// Alt+Space opens the window straight into text mode with an empty box; pressing it
			// while open hides the window.
			textEntryCommandStart.HotkeyPressed += (object sender, EventArgs e) => {
				this.toggleLauncherVisible();
				if(launcher.isLauncherVisible())
				{
					this.setTextMode(true, "");
				}
			};
			// If the first registration throws, the second is not attempted, and one message
			// covers both.
			try{
				commandStart.Enabled = true;
				textEntryCommandStart.Enabled = true;
			}
			catch(HotkeyAlreadyInUseException){
				MessageBox.Show("Could not register hotkey (already in use).", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
			}

			// Releases both hotkeys when the application exits.
			Application.Current.Exit += (object sender, ExitEventArgs e) => {
				commandStart.Dispose();
				textEntryCommandStart.Dispose();
			};
		}
		#endregion
		

		#region Setters

		/// <summary>
		/// Resets the window to its start: subject focused with the placeholder item, action and
		/// param selectors cleared. The launcher and its list selector must be UIElements for the
		/// input manager.
		/// </summary>
		public void registerCommandWindow(MightyBox.UI.ICommandWindow launcher)
        {
            this.launcher = launcher;
			setFocusedSelector(SUBJECT_SELECTOR);
			setSelectedItem(SUBJECT_SELECTOR, SearchStartItem);
			getSelector(ACTION_SELECTOR).reset();
			getSelector(PARAM_SELECTOR).reset();
			this.setFocusedSelector(SUBJECT_SELECTOR);

            MBInputManager.getInstance().AddTextInputElement((UIElement) launcher);
            MBInputManager.getInstance().AddTextInputElement((UIElement) launcher.getListSelector());
        }

		public void nextSelector()
		{
			// e.g. with 3 selectors, 2 wraps to 0, and prevSelector from 0 gives (0+3-1)%3 = 2.
			setFocusedSelector((focusedSelector + 1) % numOfSelectors);
		}

		public void prevSelector()
		{
			setFocusedSelector((focusedSelector + numOfSelectors - 1) % numOfSelectors);
		}

		public void setFocusedSelector(int selectorId)
		{
			// Refocusing the same selector changes nothing, not even the open list.
			if (focusedSelector == selectorId)
				return;
			// Make sure everything is closed.
			setTextMode(false);
			setTreeMode(false);
			listOpenTimer.Stop();
			setListSelectorVisible(false);

			if (focusedSelector != -1)
				getSelector(focusedSelector).setSelected(false);

			// Changes only after text mode is off, because setTextMode(false) unhooks its handlers
			// from whichever selector is focused at that moment.
			focusedSelector = selectorId;
			getSelector(focusedSelector).setSelected(true);

			// This is so that the results list will show up right away without the search delay.
			MBQueryManager.getInstance().forceNewQuery();

			// Opens the textbox in the param selector (i.e: quicksilver style)
			if ( focusedSelector == PARAM_SELECTOR && selectedItems[PARAM_SELECTOR] is TextItem && firstEdit)
				setTextMode(true);

			if (focusedSelectorChanged!=null)
				focusedSelectorChanged(focusedSelector);
		}

		public int FocusedSelector {
			get {
				return focusedSelector;
			}
		}

		public ISelector getSelector(int selectorId) {
			return launcher.getSelector(selectorId);
		}

		public List<MBItem> getSelectorItems(int selectorId) {
			return selectorItems[selectorId];
		}

		public MBItem getSelectedItem(int selectorId) {
			return selectedItems[selectorId];
		}

		public string getSelectorQuery(int selectorId) {
			return selectorsQueries[selectorId];
		}

		#endregion

		#region Filtering

		public void queryChanged(string query) {
			List<MBItem> catalogItems = null;
			// Stored even when ignored below, so a later text mode can start from it.
			selectorsQueries[focusedSelector] = query;

			// An empty query for the first selector will yield NOTHING!!!
			if (String.IsNullOrEmpty(query) && focusedSelector == SUBJECT_SELECTOR && !isTreeMode)
					return;

			switch(focusedSelector) {
				case SUBJECT_SELECTOR:
					{
						catalogItems = currentCatalog[SUBJECT_SELECTOR];
						// Tree mode jumps to the best match within the browsed list without
						// narrowing it.
						if (isTreeMode) {
							MBItem item = MBEngine.getBestMatchingItem(catalogItems, query);
							if (item != null)
								setSelectedItem(focusedSelector, item);
						}
						else {
							catalogItems = MBEngine.getItemsMatchingQuery(catalogItems, query);
							// No match turns the query into typed text, which then becomes an item
							// of its own.
							if (catalogItems.IsNullOrEmpty())
							{
								setTextMode(true, query);
								return;
							}
							// Sorted by relevancy and cut to MBEngine.ResultsListMaxSize; the
							// first item becomes selected.
							catalogItems = MBEngine.sortItemsByRelevancy(catalogItems, query, MBEngine.ResultsListMaxSize);
							setSelectorItems(focusedSelector, catalogItems, false);
						}
						break;
					}

				case ACTION_SELECTOR: {
						catalogItems = currentCatalog[ACTION_SELECTOR];
						MBItem item = MBEngine.getBestMatchingItem(catalogItems, query);
						// Actions are never filtered: the whole ranked list stays, the best match
						// is selected, and with no match the current action is kept.
						setSelectorItems(focusedSelector, catalogItems, true);
						if (item != null)
							setSelectedItem(focusedSelector, item);
						break;
					}
				// Same as the subject case, except that an empty query is still searched.
				case PARAM_SELECTOR: {
						catalogItems = currentCatalog[PARAM_SELECTOR];
						if (isTreeMode) {
							MBItem item = MBEngine.getBestMatchingItem(catalogItems, query);
							if (item != null)
								setSelectedItem(focusedSelector, item);
						}
						else {
							catalogItems = MBEngine.getItemsMatchingQuery(catalogItems, query);
							if (catalogItems.IsNullOrEmpty())
							{
								setTextMode(true, query);
								return;
							}
							catalogItems = MBEngine.sortItemsByRelevancy(catalogItems, query, MBEngine.ResultsListMaxSize);
							setSelectorItems(focusedSelector, catalogItems, false);
						}
						break;
					}
			}

			// Each handled query restarts the delay, so the list opens only after typing pauses
			// for LIST_OPEN_DELAY; the early returns above do not restart it.
			initListOpenTimer();
		}

		private void initListOpenTimer()
		{
			listOpenTimer.Stop();
			listOpenTimer.Start();
		}

		/// <summary>
		/// Runs on a timer thread, so the list is shown through the launcher's dispatcher, and not
		/// at all when the query is empty or the window hidden.
		/// </summary>
		private void listOpenTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			if (String.IsNullOrEmpty(MBQueryManager.getInstance().getCurrentQuery())
				|| !launcher.isLauncherVisible())
				return;

			((UIElement) launcher).Dispatcher.Invoke(DispatcherPriority.Normal,
				new Action(() => { setListSelectorVisible(true); }));
		}

		public void setListSelectorVisible(bool isVisible)
		{
			// Showing first pushes the focused selector's current items into the list.
			if (isVisible)
				launcher.getListSelector().setAvailableSelections(selectorItems[focusedSelector]);
			else
				// In case the user does shit to quickly and never is able to wait 
				// for the list to show up.
				listOpenTimer.Stop();

			launcher.setListSelectorVisible(isVisible);
		}

		/// <summary>
		/// useCurrentItem keeps the present selection if the new list contains it (by identifier),
		/// else the first item is chosen; a null or empty list clears the selection. The visible
		/// list is refreshed only for the focused selector.
		/// </summary>
		private void setSelectorItems(int selectorId, List<MBItem> items, bool useCurrentItem)
		{
			selectorItems[selectorId] = items;
			if(focusedSelector == selectorId && launcher.isListSelectorVisible())
				launcher.getListSelector().setAvailableSelections(items);

			if(! items.IsNullOrEmpty())
			{
				MBItem currentItem = getSelectedItem(selectorId);
				if (!useCurrentItem || currentItem == null || !items.Contains(currentItem))
					currentItem = items.ElementAt(0);
				
				setSelectedItem(selectorId, currentItem);
				return;
			}

			setSelectedItem(selectorId, null);
		}
		#endregion

		/// <summary>
		/// Makes one item the whole list and the selection, as for clipboard content, typed text or
		/// command results.
		/// </summary>
		private void setSelectorItems(int selectorId, MBItem singleItem)
		{
			List<MBItem> items = new List<MBItem>();
			items.Add(singleItem);
			setSelectorItems(selectorId, items, false);
		}


		


		#region User interaction

		private void onKeyDown(object sender, KeyEventArgs e)
		{
			// Exact comparisons: Shift or Ctrl held together with another modifier counts as
			// neither.
			bool isShiftDown = Keyboard.Modifiers == ModifierKeys.Shift;
			bool isCtrlDown = Keyboard.Modifiers == ModifierKeys.Control;

			switch (e.Key) {
				case Key.Return:
					performCommand();
					break;
				case Key.Tab:
					if (isShiftDown)
						prevSelector();
					else
						nextSelector();
					break;
				// Escape backs out one level per press: text mode first, then the list or tree,
				// then the window itself.
				case Key.Escape:
					if (IsTextMode())
					{
						setTextMode(false);
					}
					else if (launcher.isListSelectorVisible() || IsTreeMode()) {
						setListSelectorVisible(false);
						setTreeMode(false);
					}
					else {
						setLauncherVisible(false);
					}
					break;
				// Enters text mode and marks the key handled so the character is not typed into
				// the new box.
				case Key.OemPeriod:
				case Key.Oem7:
					if (isTextMode == false)
					{
						e.Handled = true; // So that .'s dont get typed. Needed only once at the context start
						setTextMode(true);
					}
					break;

				case Key.V: 
					// Outside the action selector, clipboard text, or else the first copied file,
					// becomes the sole item.
					if(isCtrlDown && focusedSelector != ACTION_SELECTOR)
					{	
						e.Handled = true;
						MBItem clipboardItem = null;
						if (Clipboard.ContainsText())
						{
							string text = Clipboard.GetText();
							clipboardItem = MBEngine.getInstance().getItemForText(text);
						}
						else if (Clipboard.ContainsFileDropList())
						{
							string path = Clipboard.GetFileDropList()[0];
							clipboardItem = FileItem.ItemForPath(path);		
						}

						if(clipboardItem != null)
							setSelectorItems(focusedSelector, clipboardItem);
					}
					break;
				default:
					// Navigation keys act only outside text mode; in text mode they are left to
					// the text box.
					if( isTextMode == false)
					{
						switch (e.Key)
						{
							case Key.Up: 
								prevItem(); break;
							case Key.Down:
								nextItem(); break;
							case Key.Right:
								gotoSubList(); break;
							case Key.Left:
								gotoParentList(); break;
							case Key.OemPlus:
								if (isShiftDown)
									nextItem();
								else
									gotoSubList();
								break;
							case Key.OemMinus:
								if (isShiftDown)
									prevItem();
								else
									gotoParentList();
								break;
							case Key.Back:
								// Clears the whole query, not one character.
								MBQueryManager.getInstance().resetQuery();
								break;
							case Key.Oem2:
								if(focusedSelector == ACTION_SELECTOR)
									break;
								// Jumps to the computer root item.
								setSelectorItems(focusedSelector, MyComputerProxyItem.Instance);
								break;
							case Key.OemComma:
							case Key.OemPeriod:
								break;

						}
					}

					break;

			}
		}

		private void setTextMode(bool turnON)
		{
			this.setTextMode(turnON, null);
		}

		/// <summary>
		/// The action selector never gets text mode. With null initText the box is filled from the
		/// selected text item, then the highlighted title, then the current query. Text taken from
		/// an item or title is selected in full; text taken from the query keeps the caret at its
		/// end, and the placeholder shown for an empty query is selected in full.
		/// </summary>
		private void setTextMode(bool turnON, string initText)
		{
			if (focusedSelector == ACTION_SELECTOR)
				return;

			if (turnON && ( ! this.isTextMode))
			{
				if (focusedSelector == PARAM_SELECTOR)
				{
					// Editing the param text uses up its automatic text mode until a new item is
					// selected there.
					firstEdit = false;
				}
				setTreeMode(false);
				ISelector selector = getSelector(focusedSelector);
				TextBox textArea = selector.getTextComponenet();
				isTextMode = true;
				selector.setTextMode(true);

				this.textChangedHandler = (sender, e) => {
					// Every edit replaces the focused selector's list with the single item the
					// engine builds from the text.
					MBItem item = MBEngine.getInstance().getItemForText(textArea.Text);
					setSelectorItems(focusedSelector, item);
				};

				this.textKeyDownHandler = (sender, e) => {
					// Shift+Return is left to the text box.
					if (e.Key == Key.Return && Keyboard.Modifiers != ModifierKeys.Shift)
					{
						e.Handled = true;
						this.performCommand();
					}
				};

				textArea.TextChanged += textChangedHandler;
				textArea.PreviewKeyDown += textKeyDownHandler;

				MBItem selectedItem = getSelectedItem(focusedSelector);
				bool selectAll = false;
				if (initText == null) {
					selectAll = true;
					if (selectedItem != null && selectedItem is ITextItem) {
						initText = ((ITextItem) selectedItem).Text;
					}
					else if (selectedItem != null && launcher.isListSelectorVisible()) {
						initText = selectedItem.Title;
					}
					else {
						initText = this.getSelectorQuery(focusedSelector);
						selectAll = false;
					}
					if (String.IsNullOrEmpty(initText)) {
						initText = "Type here";
						selectAll = true;
					}
				}
				textArea.Text = initText;
				// Called directly so the selector holds the item for the initial text even if
				// assigning Text raised no change.
				textChangedHandler(null, null);
				if (selectAll)
					textArea.SelectAll();
				else
					textArea.CaretIndex = initText.Length;

				listOpenTimer.Stop();
				setListSelectorVisible(false);
				textArea.Focus();
			}
			else if (!turnON && isTextMode == true)
			{
				this.isTextMode = false;
				// Removed from the focused selector's box, the one they were added to, since focus
				// does not move while text mode is on.
				this.getSelector(this.focusedSelector).getTextComponenet().TextChanged -= textChangedHandler;
				this.getSelector(this.focusedSelector).getTextComponenet().PreviewKeyDown -= textKeyDownHandler;
				this.getSelector(this.focusedSelector).setTextMode(false);
				
				((UIElement) this.launcher).Focus();
			}
		}
		#endregion

		#region Selection
		public void performCommand()
		{
			// Nothing runs without a subject and an MBAction; the parameter may be null.
			MBItem subject = getSelectedItem(SUBJECT_SELECTOR);
			MBAction action = getSelectedItem(ACTION_SELECTOR) as MBAction;
			MBItem param = getSelectedItem(PARAM_SELECTOR);
			if (subject == null || action == null)
			{
				return;
			}

			listOpenTimer.Stop();
			setTextMode(false);
			// The window hides before handlers are notified and before the action starts.
			setLauncherVisible(false);

            if (commandSelected != null) {
				// Handlers receive the manager's own arrays, so later selections change what they
				// see.
				commandSelected(selectedItems, selectorsQueries);
			}

			setFocusedSelector(SUBJECT_SELECTOR);

			// subject and param are locals captured here, so selection changes during the run do
			// not reach the action.
			DoWorkEventHandler doWork = delegate(object sender, DoWorkEventArgs e) {
				// ReveseArgs hands the parameter over as the subject and the subject as the
				// parameter.
				if (action.ReveseArgs)
					MBUtils.swap(ref subject, ref param);

				long startTime = Environment.TickCount;

				MBItem returnVal = action.performAction(subject.ResolvedItem, param!=null ? param.ResolvedItem : null);
				if (returnVal != null) {
					((UIElement) launcher).Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => {
						// A returned item becomes the only subject, set on the UI thread.
						setSelectorItems(SUBJECT_SELECTOR, returnVal);
					}));
				}

				if (returnVal != null && action.DisplaysResult)
				{
					long executionTime = Environment.TickCount - startTime;
					// e.g. an action taking 200 ms is followed by a 400 ms sleep before the window
					// reappears.
					if (executionTime < COMMAND_WIN_REOPEN_MIN_DELAY)
						Thread.Sleep(TimeSpan.FromMilliseconds(COMMAND_WIN_REOPEN_MIN_DELAY - executionTime));

					// Show command window after a short delay.
					((UIElement) launcher).Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() => 
						this.setLauncherVisible(true)));
				}
			};

			BackgroundWorker work = new BackgroundWorker();
			work.DoWork += doWork;
			work.RunWorkerAsync();
		}

		public void prevItem()
		{
			prevNextItemHelper(-1);
		}

		public void nextItem()
		{
			prevNextItemHelper(1);
		}

		private void prevNextItemHelper(int delta)
		{
			List<MBItem> items = getSelectorItems(focusedSelector);
			// Opens the list even when there is nothing to move through.
			setListSelectorVisible(true);
			if(items == null || items.Count < 2)
			{
				return;
			}
			int index = items.IndexOf(getSelectedItem(focusedSelector));
			int count = items.Count;
			// Wraps both ways: with 5 items, index 0 and delta -1 give 4. A selection missing from
			// the list has index -1, so moving down picks index 0.
			MBItem nextItem = items.ElementAt((count + index + delta) % count);

			setSelectedItem(focusedSelector, nextItem);
		}

		public void gotoSubList()
		{
			// The resolved item's children become the catalog that tree-mode queries match
			// against; it stops when there are none or loading fails.
			MBItem selection = selectedItems[focusedSelector];
			if (selection != null)
				selection = selection.ResolvedItem;
			if (selection == null || ! selection.HasChildren)
				return;
			if ( ! selection.loadChildren()) return;

			List<MBItem> subItems = selection.Children;
			if(subItems.IsNullOrEmpty())
				return;

			MBQueryManager.getInstance().resetQuery();
			currentCatalog[focusedSelector] = subItems;
			setSelectorItems(focusedSelector, subItems, false);
			setListSelectorVisible(true);
			setTreeMode(true);
		}


		public void gotoParentList()
		{
			MBItem selection = selectedItems[focusedSelector];
			if(selection==null) return;

			MBItem parent = selection.Parent;
			if(parent==null) 	return;

			// The parent is shown among its own siblings, or alone when it has no parent.
			List<MBItem> siblingItems = parent.Siblings;

			// If parent is root, the list contains only the root item
			if (siblingItems == null)
				siblingItems = new List<MBItem>(new MBItem[] { parent });
			
			MBQueryManager.getInstance().resetQuery();
			currentCatalog[focusedSelector] = siblingItems;
			setSelectorItems(focusedSelector, siblingItems, false);
			// Overrides the first-item choice setSelectorItems just made, so the parent stays
			// highlighted.
			setSelectedItem(focusedSelector, parent);
			setListSelectorVisible(true);
			setTreeMode(true);

		}

		/// <summary>
		/// Leaving tree mode reloads the subject and param catalogs from the engine; the action
		/// catalog is untouched. Entering it changes nothing else.
		/// </summary>
		private void setTreeMode(bool isTreeMode)
		{
			this.isTreeMode = isTreeMode;
			if (isTreeMode)
				return;

			currentCatalog[SUBJECT_SELECTOR] = currentCatalog [PARAM_SELECTOR] = MBEngine.getInstance().getCatalogItems();
		}

		public void setSelectedItem(int selectorId, MBItem item) {
			// Same means equal by identifier; the selector, list and event are still updated then,
			// but the dependent selectors are not rebuilt. In text mode the list selection is left
			// alone.
			bool sameAsOld = ( item != null && item.Equals(selectedItems[selectorId]) );

			selectedItems[selectorId] = item;
			getSelector(selectorId).setSelectedItem(item);
			if (focusedSelector == selectorId && ! isTextMode)
				launcher.getListSelector().setSelectedItem(item);

			if(selectedItemChanged!=null)
				selectedItemChanged(selectorId, item);

			if (item == null || sameAsOld)
				return;

			// Any new non-null selection re-arms the automatic param text mode.
			this.firstEdit = true;
			
			switch (selectorId)
			{
				case SUBJECT_SELECTOR:
					// A new subject counts every action as new, so the parameters are rebuilt
					// even when the same action comes out on top.
					this.selectedItems[ACTION_SELECTOR] = null;
					// Setting these re-enters this method for ACTION_SELECTOR with the top action,
					// which loads its parameters.
					List<MBItem> actions = MBExecutor.Instance
						.rankedActionsForSubject(item.ResolvedItem)
						.Cast<MBItem>().ToList();
					this.currentCatalog[ACTION_SELECTOR] = actions;
					setSelectorItems(ACTION_SELECTOR, actions, false);
					break;
				case ACTION_SELECTOR:
					// Requires a selected subject; parameters come from the action's provider for
					// the resolved subject.
					MBItem subject = this.selectedItems[SUBJECT_SELECTOR].ResolvedItem;
					MBAction action = item as MBAction;
					List<MBItem> parameters = action.Provider.validParamsForAction(subject, action);
					setSelectorItems(PARAM_SELECTOR, parameters, false);

					// Tab then cycles over 3 selectors or 2, and the param selector is shown only
					// when the action needs it.
					numOfSelectors = action.IsParamRequired ? 3 : 2;
					launcher.setParamSelectorVisible(action.IsParamRequired);

					break;
			}
		}
        #endregion

		#region Visibility

		public void toggleLauncherVisible()
		{
			bool isVisible =  ! launcher.isLauncherVisible();
			this.setLauncherVisible(isVisible);
		}

		public void setLauncherVisible(bool isVisible)
		{
			// Showing focuses the subject first; every call then hides the list and leaves text
			// and tree modes, so the window opens and closes in its plain state.
			if (isVisible) {
				this.setFocusedSelector(SUBJECT_SELECTOR);
			}
			launcher.setLauncherVisible(isVisible);
			setListSelectorVisible(false);
			setTextMode(false);
			setTreeMode(false);
		}

		private void onCatalogStatusChanged(bool isScanning, List<MBItem> catalog)
		{
			// Skipped in tree mode, where the slot holds a browsed child list; leaving tree mode
			// reloads the catalog from the engine.
			if (!isTreeMode)
				currentCatalog[SUBJECT_SELECTOR] = catalog;
		}

		#endregion

		public bool IsTextMode()
		{
			return isTextMode;
		}

		public bool IsTreeMode()
		{
			return isTreeMode;
		}
	}

}
