/*
 * Hosts user-dropped controls as tabs. Each dropped element is wrapped in a Grid inside a new
 * BoardTabItem, and that tab is appended to ControlList. ControlList's change notifications hook
 * or unhook each tab's CloseTab event. Closing a tab enqueues a StrokesAddedOrRemovedContainer
 * command on PageDesigner.CmdStack and then removes the tab. ActivateControl, RemoveControl,
 * GetInnerControl and printing all map from a tab to its dropped element through
 * GetUserDroppedObject. Ribbon and window configuration lists are built lazily once and cached,
 * with the background configurator taken out.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardServerInterface;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for BoardTabControl.xaml
    /// </summary>
    public partial class BoardTabControl : BoardReorderContainerControl, IBoardInitializeForPrinting,
        IBoardSlideShowControl, IBoardGenericWrapperControl
    {
        /// <summary>
        /// Null until RibbonConfigurationControls is first read, then reused, so the list and its
        /// configurator instances are built only once per control.
        /// </summary>
        private BoardConfigurationControlCollection _ribbonConfigurationControls;
        private BoardConfigurationControlCollection _windowConfigurationControls;

        #region Constructor, Event Handler

        /// <summary>
        /// Constructor of BoardTabControl
        /// </summary>
        public BoardTabControl()
        {
            // Assigned before InitializeComponent, so the setter override stores a
            // TabControlConfigurationProperties from the outset and the typed accessor's cast
            // holds.
            ConfigurationProperties = new TabControlConfigurationProperties();
            InitializeComponent();
            // The Loaded handler unsubscribes itself on its first run, so its tab reset happens
            // once even if the control is loaded again.
            Loaded += BoardTabControl_Loaded;
            SizeChanged += BoardTabControl_SizeChanged;
            // Keeps CloseTab subscriptions in step with the tabs added to or removed from
            // ControlList.
            ControlList.CollectionChanged += ControlList_CollectionChanged;
        }

        /// <summary>
        /// Accept the visit of IBoardToolboxVisitor
        /// </summary>
        /// <param name="visitor"></param>
        public override void Accept(IBoardToolboxVisitor visitor)
        {
            // Passing this typed reference makes the visitor's overload for BoardTabControl the
            // one that runs.
            visitor.Visit(this);
        }

        /// <summary>
        /// The event handler for size changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BoardTabControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            //show placeholder when applicable
            SetPlaceHolderVisibility(placeHolder);
        }

        #endregion

        #region Properties
        [System.ComponentModel.DesignerSerializationVisibility(
          System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public TabControlConfigurationProperties TabControlConfigurationProperties
        {
            // The cast holds because the ConfigurationProperties setter converts any other
            // non-null type on assignment; a null value stays null.
            get { return (TabControlConfigurationProperties) ConfigurationProperties; }
            set
            {
                ConfigurationProperties = value;
                NotifyPropertyChanged("TabControlConfigurationProperties");
            }
        }

        public override ControlConfigurationProperties ConfigurationProperties
        {
            get { return base.ConfigurationProperties; }

            //if ConfigurationProperties is set by version upgrade, convert it to this type
            set
            {
                // Any non-null instance of another properties type is shallow-copied into a new
                // TabControlConfigurationProperties, so the typed getter can always cast; null
                // passes through unchanged.
                if (!(value is TabControlConfigurationProperties) && value != null)
                {
                    var theProperties = new TabControlConfigurationProperties();
                    Utils.ShallowCloneToAnotherObject(value, theProperties);
                    value = theProperties;
                }

                base.ConfigurationProperties = value;
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(
          System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get
            {
                // Built in this order: font configurator, tab configurator, then the base list,
                // and finally the BackgroundConfigurator is removed from the combined list.
                if (_ribbonConfigurationControls == null)
                {
                    _ribbonConfigurationControls = new BoardConfigurationControlCollection();
                    _ribbonConfigurationControls.Add(new FontConfiguration());
                    _ribbonConfigurationControls.Add(new TabControlConfiguratior());
                    _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                    SetConfigurationControls(_ribbonConfigurationControls);
                }

                return _ribbonConfigurationControls;
            }
        }

        #endregion

        /// <summary>
        /// The method implements GetInnerControl of IBoardGenericWrapperControl
        /// </summary>
        /// <returns></returns>
        public IBoardToolboxControl GetInnerControl()
        {
            // Returns null when there is no selected tab; otherwise nested wrappers are unwrapped
            // recursively, so a wrapper inside a tab yields its own inner control.
            if (tabControl != null && tabControl.SelectedItem != null)
            {
                var innerControl = GetUserDroppedObject((FrameworkElement) tabControl.SelectedItem);
                if (innerControl is IBoardGenericWrapperControl)
                {
                    return ((IBoardGenericWrapperControl) innerControl).GetInnerControl();
                }
                return (BoardToolboxControl) innerControl;
            }
            return null;
        }

        /// <summary>
        /// Removes only the first BackgroundConfigurator found and then stops; if there is none,
        /// the list is left unchanged.
        /// </summary>
        private void SetConfigurationControls(BoardConfigurationControlCollection list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] is BackgroundConfigurator)
                {
                    list.RemoveAt(i);
                    return;
                }
            }
        }

        [System.ComponentModel.DesignerSerializationVisibility(
          System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                if (_windowConfigurationControls == null)
                {
                    _windowConfigurationControls = new BoardConfigurationControlCollection();
                    _windowConfigurationControls.Add(new FontConfiguration());
                    _windowConfigurationControls.Add(new TabControlConfiguratior());
                    _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                    SetConfigurationControls(_windowConfigurationControls);

                    // Added after the background removal, so only the window list gets the
                    // slide-show configurator, and it comes last.
                    _windowConfigurationControls.Add(new SlideShowConfigurator());
                }

                return _windowConfigurationControls;
            }
        }

        /// <summary>
        /// activate the TabItem containing this control
        /// </summary>
        /// <param name="control"></param>
        public override void ActivateControl(FrameworkElement control)
        {
            // Walks the tabs in order, deselecting each one until the tab holding control is
            // selected; tabs after the match are not visited.
            foreach (FrameworkElement element in ControlList)
            {
                if (GetUserDroppedObject(element) == control)
                {
                    ((TabItem) element).IsSelected = true;
                    break;
                }
                else
                {
                    ((TabItem) element).IsSelected = false;
                }
            }
        }

        /// <summary>
        /// remove control, which is wrapped inside TabItem
        /// </summary>
        /// <param name="ctrl"></param>
        public override void RemoveControl(UIElement ctrl)
        {
            // Finds the tab whose dropped element is ctrl, and removes nothing if no tab matches.
            // Removing the tab fires CollectionChanged, which unhooks its CloseTab handler.
            FrameworkElement tabItem = null;
            foreach (FrameworkElement element in ControlList)
            {
                if (GetUserDroppedObject(element) == ctrl)
                {
                    tabItem = element;
                    break;
                }
            }

            if (tabItem != null)
            {
                ControlList.Remove(tabItem);
            }
        }

        #region Event handlers

        private void BoardTabControl_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= BoardTabControl_Loaded;

            SetPlaceHolderVisibility(placeHolder);

            // Every selection is cleared before index 0 is set, so the first tab is selected
            // starting from a cleared state.
            foreach (TabItem tabItem in tabControl.Items)
            {
                if (tabItem != null)
                {
                    tabItem.IsSelected = false;
                }
            }

            //this is needed to make sure the content of tabItem is loaded
            tabControl.SelectedIndex = 0;
        }

        protected override FrameworkElement GetPlaceHolder()
        {
            return placeHolder;
        }

        #endregion

        public override void Dispose()
        {
            // Each tab's CloseTab handler is detached before the tab is disposed.
            foreach (BoardTabItem tabItem in tabControl.Items)
            {
                if (tabItem != null)
                {
                    tabItem.CloseTab -= DeleteTabClicked;
                    tabItem.Dispose();
                }
            }

            DataContext = null;
            SizeChanged -= BoardTabControl_SizeChanged;
            ControlList.CollectionChanged -= ControlList_CollectionChanged;
            Loaded -= BoardTabControl_Loaded;
            base.Dispose();
        }

        /// <summary>
        /// Items are cast to BoardTabItem, so ControlList is expected to hold only tabs like those
        /// built by AddElementToControlList.
        /// </summary>
        private void ControlList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (BoardTabItem item in e.NewItems)
                {
                    item.CloseTab += DeleteTabClicked;
                }
            }

            if (e.OldItems != null)
            {
                foreach (BoardTabItem item in e.OldItems)
                {
                    item.CloseTab -= DeleteTabClicked;
                }
            }
        }

        private void DeleteTabClicked(object sender, System.Windows.RoutedEventArgs e)
        {
            var tabItem = (BoardTabItem)sender;
            // The command captures the tab's dropped element and is enqueued before the tab leaves
            // ControlList; that removal then unhooks CloseTab through CollectionChanged.
            var commandItem = new StrokesAddedOrRemovedContainer(PageDesigner.CmdStack, null, this, new Collection<UIElement>
            {
                (UIElement)GetUserDroppedObject(tabItem)
            });
            PageDesigner.CmdStack.Enqueue(commandItem);
            ControlList.Remove(tabItem);
        }

        /// <summary>
        /// Get the first control inside tabItem, which is content of it, and return as FrameworkElement
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public override FrameworkElement GetUserDroppedObject(FrameworkElement element)
        {
            // Depends on the Grid wrapper built by AddElementToControlList, where the dropped
            // element is the Grid's first child; a tab with no content yields null.
            var grid = (Grid) ((BoardTabItem) element).Content;
            if (grid == null)
                return null;

            return (FrameworkElement) grid.Children[0];
        }

        protected override void AddElementToControlList(FrameworkElement element, Point dropPosition)
        {
            var tabItem = new BoardTabItem();
            // The header number comes from the current tab count. For example, with two tabs the
            // new one is the localized "Tab" followed by 3.
            tabItem.Header = Localize.Me("Tab") + (tabControl.Items.Count + 1);
            var grid = new Grid();
            // NaN width and height are WPF's Auto, so the element sizes to the Grid and tab
            // instead of keeping its dropped size.
            element.Height = double.NaN;
            element.Width = double.NaN;
            grid.Children.Add(element);
            tabItem.Content = grid;
            ControlList.Add(tabItem);
            // The new tab is the last item, so selecting Count - 1 brings it to the front.
            tabControl.SelectedIndex = tabControl.Items.Count - 1;
        }

        public override void InitializeContentForPrinting()
        {
            // Each tab is selected and laid out in turn so its content exists before it is asked
            // to prepare for printing; afterwards, selection goes back to the first tab if there
            // is one.
            foreach (TabItem tabItem in tabControl.Items)
            {
                //the content of BoardTabItem is dynamically created inside TabControl when it is selected
                //so using Dispatcher.BeginInvoke is not enough for this situation
                tabControl.SelectedItem = tabItem;
                tabControl.UpdateLayout();
                BoardContext.DoEvents();

                var userDroppedObject = GetUserDroppedObject(tabItem);
                if (userDroppedObject is IBoardInitializeForPrinting)
                {
                    ((IBoardInitializeForPrinting) userDroppedObject).InitializeContentForPrinting();
                }
            }

            if (tabControl.Items.Count > 0)
            {
                tabControl.SelectedIndex = 0;
            }
        }

        public override string GetObjectFriendlyName
        {
            get { return Localize.Me("Folder Container"); }
        }

        /// <summary>
        /// Selects the next tab, cycling back to the first one after the last
        /// </summary>
        public void MoveToNext()
        {
            // With zero or one tab there is nothing to cycle to. With three tabs, index 1 moves to
            // 2 and index 2 wraps to 0.
            if (tabControl.Items.Count <= 1)
            {
                return;
            }

            if (tabControl.SelectedIndex < tabControl.Items.Count - 1)
            {
                tabControl.SelectedIndex += 1;
            }
            else
            {
                tabControl.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Get all the tab item header string, which can be used for translation.
        /// </summary>
        /// <returns></returns>
        public override List<string> GetStringsForTranslation()
        {
            List<string> strings = new List<string>();
            // Headers are read with ToString, so a non-string header adds its string form; tab
            // headers come before the base strings.
            strings.AddRange(tabControl.Items.OfType<TabItem>().Select(tab => tab.Header.ToString()).ToList());
            strings.AddRange(base.GetStringsForTranslation());
            return strings;
        }
    }
}
