/*
 * Hosts an ordered, observable list of child wrappers and keeps each child's context menu items,
 * placeholder visibility and cleanup in step with that list. The ControlList setter and
 * OnInitialized subscribe ControlList_CollectionChanged. On every add or remove, that handler
 * refreshes the child's container menu items, runs OnDelete and Dispose for removed children, and
 * calls the OnControlAdded and OnControlRemoved hooks for subclasses. A Reorder context menu
 * button opens a modal reorder window over this container, then re-shows layout results and calls
 * ControlsReordered. AddSilverlightControl turns the container and, recursively, its children into
 * a tree of transit objects, filling in any sizes left automatic.
 */
using System;
using System.Collections.Specialized;
namespace BoardToolbox
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using BoardBaseClasses;
    using BoardClientLibrary;
    using BoardServerInterface;
    using BoardSharedStructures;
    using BoardSharedStructures.BoardBaseClasses;
    using BoardToolbox.Controls;
    using BoardUILibrary;
    using BoardUtilities;
    using BoardUtilities.Globalization;
    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using DravaBex.Controls;
    using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
    using ContextMenu = ActiproSoftware.Windows.Controls.Ribbon.Controls.ContextMenu;
    using Menu = ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu;

    /// <summary>
    /// Items of ControlList are wrapper elements, and the members here reach the user's control
    /// inside each one through GetUserDroppedObject, so a subclass that wraps children differently
    /// overrides that method.
    /// </summary>
    public class BoardReorderContainerControl : BoardBaseContainerControl, IBoardInitializeForPrinting, ISilverlightControlProvider
    {
        /// <summary>
        /// Starts as an empty collection, but nothing listens to its CollectionChanged until
        /// OnInitialized or the ControlList setter subscribes.
        /// </summary>
        private BoardControlCollection m_list = new BoardControlCollection();

        /// <summary>
        /// Replacing the list moves the CollectionChanged subscription from the old instance to the
        /// new one; a null value leaves the container with no subscription at all.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public BoardControlCollection ControlList
        {
            get { return m_list; }

            set
            {
                if (m_list != null)
                {
                    m_list.CollectionChanged -= ControlList_CollectionChanged;
                }

                m_list = value;

                if (m_list != null)
                {
                    m_list.CollectionChanged += ControlList_CollectionChanged;
                }

                NotifyPropertyChanged("ControlList");
                // Swapping the whole list raises no CollectionChanged on either instance, so the
                // placeholder is refreshed here for the new contents.
                SetPlaceHolderVisibility(GetPlaceHolder());
            }
        }

        #region Overrides of BoardBaseContainerControl

        /// <summary>
        /// Return the control list of this container
        /// </summary>
        /// <returns></returns>
        public override IList GetControlList()
        {
            // Returns the live collection, not a copy, so changes made through the IList reach
            // ControlList_CollectionChanged.
            return ControlList;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Event Handler that will be called when this object is Initialized.
        /// Something like AfterConstructor of StandardDotNetControls
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // In the proxy service no context menu is built; DetachContextMenuItems also does
            // nothing there.
            if (!BoardContext.Current.IsProxyService)
            {
                if (ContextMenu == null)
                {
                    // A fresh menu gets one empty Menu as item 0.
                    ContextMenu = new ContextMenu();
                    ContextMenu.Items.Add(new Menu());
                }
                
                // This assumes the first context menu item is a Menu. A menu created just above
                // gets one added so the cast holds.
                Menu containerMenu = (Menu)ContextMenu.Items[0];

                Button reorder = new Button
                                     {
                                         Label =  Localize.Me("Reorder controls"),
                                         ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/64/Recycle.png")
                                     };

                // The button's Visibility follows the inherited EditModeMenuItemBinding rather
                // than being fixed here.
                reorder.SetBinding(VisibilityProperty, EditModeMenuItemBinding);
                reorder.Click += Reorder_Click;
                containerMenu.Items.Add(reorder);
            }

            // This subscribes to the list the container holds at initialization. A list assigned
            // through the setter subscribes itself there, so any earlier subscription is dropped first.
            ControlList.CollectionChanged -= ControlList_CollectionChanged;
            ControlList.CollectionChanged += ControlList_CollectionChanged;
            // The Loaded handler unsubscribes itself, so the children present at the first load
            // are processed once.
            Loaded += BoardBaseContainerControl_Loaded;            
        }

        /// <summary>
        /// Remove the specified Control from the ControlsList
        /// </summary>
        public override void RemoveControl(UIElement ctrl)
        {
            FrameworkElement element = null;
            // The loop has no break, so if several wrappers hold the same control, the last one is
            // the one removed.
            foreach (FrameworkElement control in ControlList)
            {
                if (GetUserDroppedObject(control) == ctrl)
                {
                    element = control;
                }
            }

            // The command is queued before the removal. Removing the wrapper then raises
            // CollectionChanged, which detaches its menu items and calls OnDelete and Dispose on
            // the wrapped control.
            PageDesigner.CmdStack.Enqueue(new StrokesAddedOrRemovedContainer(PageDesigner.CmdStack, null, this, new Collection<UIElement> { element }));
            ControlList.Remove(element);
        }

        /// <summary>
        /// Event Handler for the Loaded event of this container
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BoardBaseContainerControl_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= BoardBaseContainerControl_Loaded;

            // Detaching first strips any item named ContainerControlMenuItem from the child's
            // context menu, so the attach step starts from a menu without them.
            foreach (FrameworkElement removedElement in ControlList)
            {
                DetachContextMenuItems(removedElement);
                AttachContextMenuItems(removedElement);
            }
        }
        
        /// <summary>
        /// Event Handler for the CollectionChanged event of the ControlList
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ControlList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A control moved within the list (reordering) is neither added nor removed.
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                return;
            }
            bool designMode = BoardContext.Current.IsDesignMode;

            // NewItems is set for Add and Replace, so a Replace runs both this block and the
            // OldItems block below.
            if (e.NewItems != null)
            {
                foreach (FrameworkElement newElement in e.NewItems)
                {
                    DetachContextMenuItems(newElement);
                    AttachContextMenuItems(newElement);
                }

                // Take care of any additions adjustments
                if (e.NewItems.Count > 0)
                {
                    // Subclasses receive the whole batch and the index of its first item, and the
                    // hook runs only after every new item has had its menu attached.
                    OnControlAdded(e.NewItems, e.NewStartingIndex);
                }
            }

            // A Reset notification carries no OldItems, so children dropped by a reset get no menu
            // detach, OnDelete or Dispose here.
            if (e.OldItems != null)
            {
                foreach (FrameworkElement removedElement in e.OldItems)
                {
                    DetachContextMenuItems(removedElement);
                    FrameworkElement removedObject = GetUserDroppedObject(removedElement);
                    // A removed control that is both a BoardToolboxControl and IDisposable gets
                    // OnDelete first and then Dispose.
                    if (removedObject is BoardToolboxControl)
                    {
                        ((BoardToolboxControl) removedObject).OnDelete();
                    }

                    if (removedObject is IDisposable)
                    {
                        ((IDisposable) removedObject).Dispose();
                    }
                }

                // Take care of any removal adjustments
                if (e.OldItems.Count > 0)
                {
                    // Called with the removed batch after all of its items were cleaned up, with
                    // OldStartingIndex as the first position they held.
                    OnControlRemoved(e.OldItems, e.OldStartingIndex);
                }
            }
    
            // Update the visibility of the placeholder
            SetPlaceHolderVisibility(GetPlaceHolder());
        }

        #endregion

        #region public abstract
        /// <summary>
        /// Returns the place holder
        /// </summary>
        /// <returns></returns>
        protected virtual FrameworkElement GetPlaceHolder()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Event Handler called when a control is added to the
        /// ControlCollection of this carousel
        /// </summary>
        /// <param name="addedControls">The newly added element.</param>
        /// <param name="startingIndex">The index where this element was added.</param>
        protected virtual void OnControlAdded(IList addedControls, int startingIndex)
        {

        }

        /// <summary>
        /// Event Handler called when a control is removed from the
        /// ControlCollection of this carousel
        /// </summary>
        /// <param name="removedControls">The removed element.</param>
        /// <param name="startingIndex">The index where this element was removed.</param>
        protected virtual void OnControlRemoved(IList removedControls, int startingIndex)
        {
        }

        private void DetachContextMenuItems(FrameworkElement removedElement)
        {
            // Does nothing in the proxy service, matching OnInitialized, which builds no menus
            // there.
            if (BoardContext.Current.IsProxyService) { return; }

            FrameworkElement control = GetUserDroppedObject(removedElement);

            if (control != null && control.ContextMenu != null && control.ContextMenu.Items.Count != 0)
            {
                // After a RemoveAt, the next item shifts into index i, so i is stepped back to
                // test that item too. For items [A, X, X, B] with both X matching, index 1 is
                // removed, i returns to 0, the loop moves to 1 and removes the second X.
                for (int i = 0; i <= control.ContextMenu.Items.Count - 1; i++)
                {
                    // Every context menu item is cast to Control, so a menu holding a non-Control
                    // item throws InvalidCastException here.
                    if (((Control) control.ContextMenu.Items[i]).Name == "ContainerControlMenuItem")
                    {
                        control.ContextMenu.Items.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        private void AttachContextMenuItems(FrameworkElement iteratedElement)
        {
            // Delegates to the inherited AddRemoveFromContainerButton; both callers run
            // DetachContextMenuItems just before this.
            AddRemoveFromContainerButton(iteratedElement);
        }

        public override void Dispose()
        {
            // Unsubscribing before Clear keeps the clear from running the per-item OnDelete and
            // Dispose in ControlList_CollectionChanged; the loop below disposes the dropped
            // objects instead.
            ControlList.CollectionChanged -= ControlList_CollectionChanged;

            foreach(IDisposable disposableObject in GetUserDroppedControlList<IDisposable>())
            {
                disposableObject.Dispose();
            }

            ControlList.Clear();
            base.Dispose();
        }

        private void Reorder_Click(object sender, RoutedEventArgs e)
        {                
            // First check if the screen is being held somewhere
            IList children = null;
            // Looks for the owning screen among open screens first and then among the current
            // capsule's templates. If neither holds it, children stays null and no printing
            // initialization runs.
            if (BoardContext.Current.DoesTheScreenExist(OwnerScreen))
            {
                children = OwnerScreenObj.PageDesigner.Children;
            }
            else if (BoardContext.Current.CurrentCapsule.Templates.ContainsKey(OwnerScreen))
            {
                // Then it must be in the templates then
                children = BoardContext.Current.CurrentCapsule.Templates[OwnerScreen].PageDesigner.Children;
            }

            if (children != null)
            {
                // ToList makes a snapshot so that List.ForEach can be used. Every child
                // implementing IBoardInitializeForPrinting prepares its content before the reorder
                // window opens.
                children.OfType<IBoardInitializeForPrinting>().ToList().ForEach(it => it.InitializeContentForPrinting());    
            }

            var reorderer = new ControlListReorder(this);
            // The window is built around the reorderer and its close button and shown at 690 by
            // 320; the steps below run after ShowDialog returns.
            new BoardModalWindow(reorderer, reorderer.btnClose).ShowDialog(690, 320);

            // Each dropped BoardToolboxControlWithLayout that reports CanExecute shows its result
            // again, now that the order may have changed.
            GetUserDroppedControlList<BoardToolboxControlWithLayout>().ForEach(ctrlWithLyt =>
            {
                if (ctrlWithLyt.CanExecute())
                    ctrlWithLyt.ShowResult();
            });

            // Subclass hook, reached after the layout results are refreshed.
            ControlsReordered();
        }

        protected virtual void ControlsReordered()
        {
            
        }
        #endregion

        public virtual void InitializeContentForPrinting()
        {
            throw new NotImplementedException();
        }

        #region ISilverlightControlProvider Members

        /// <param name="targetList">The list where the Id here will be added.</param> 
        /// <param name="clientFilters">Client filters for this control</param>
        /// <param name="serverFilters">Server filters for this control</param>
        /// <param name="layoutResults">Design and Execute result for this control</param>
        /// <param name="ExecuteLayoutCallback">The callback after silverlight is finished.</param>
        /// <param name="masterObjectGuid">Master Guid</param>
        /// <param name="screen">The current screen.</param>
        /// <returns></returns>
        public TransitToolboxControl AddSilverlightControl(List<TransitToolboxControl> targetList, ClientFilters clientFilters, ServerFilters serverFilters, BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback, Guid masterObjectGuid, Screen screen)
        {
            // A BoardUniformPanel becomes a TransitStackPanel whose orientation comes from Rows
            // and Columns; every other container becomes a TransitContainer chosen by its concrete
            // type.
            if (this is BoardUniformPanel)
            {
                BoardUniformPanel container = (BoardUniformPanel)this;
                TransitStackPanel transit = new TransitStackPanel((BoardUniformPanel)this, masterObjectGuid);
                transit.ControlList = new List<TransitToolboxControl>();

                BoardClientUtils.RearrangeScreenObjects(container);
                var numMatrix = 0;
                // Any other combination of Rows and Columns leaves the transit's default
                // orientation, Horizontal, so those children are sized as a row below.
                if (container.Rows == 0 && container.Columns == 1)
                {
                    transit.Orientation = TransitStackPanelOrientation.Vertical;
                }
                else if (container.Rows == 1 && container.Columns == 0)
                {
                    transit.Orientation = TransitStackPanelOrientation.Horizontal;
                }
                else if (container.Rows == 0 && container.Columns == 0)
                {
                    transit.Orientation = TransitStackPanelOrientation.Matrix;
                    // Matrix cells form a square grid large enough for all children: 5 children
                    // give sqrt 5 ≈ 2.24, rounded up to 3, so a 3 by 3 grid.
                    numMatrix = (int)Math.Ceiling(Math.Sqrt(container.ControlList.Count));
                }

                foreach (FrameworkElement iteratedElement in container.ControlList)
                {
                    FrameworkElement control = container.GetUserDroppedObject(iteratedElement);
                    // ActualWidth and ActualHeight are 0 before the panel has been laid out, and
                    // the declared Width and Height are used in that case.
                    double parentWidth = (container.ActualWidth != 0) ? container.ActualWidth : container.Width;
                    double parentHeight = (container.ActualHeight != 0) ? container.ActualHeight : container.Height;

                    if (transit.Orientation == TransitStackPanelOrientation.Vertical)
                    {
                        // Only sizes left automatic (NaN) are filled in, so a child with an
                        // explicit size keeps it.
                        if (double.IsNaN(control.Width)) control.Width = parentWidth - 8;
                        // Stacked rows share the height minus a 3-unit gap around each row: 300
                        // high with 4 children gives (300 - 3 × 5) / 4 = 71.25. The width is the
                        // parent's minus 8.
                        if (double.IsNaN(control.Height)) control.Height = (parentHeight - (3 * (container.ControlList.Count + 1))) / container.ControlList.Count;
                    }
                    else if (transit.Orientation == TransitStackPanelOrientation.Horizontal)
                    {
                        // Columns share the width minus 4-unit gaps: 400 wide with 4 children
                        // gives (400 - 4 × 5) / 4 = 95. The height is the parent's minus 6.
                        if (double.IsNaN(control.Width)) control.Width = (parentWidth - (4 * (container.ControlList.Count + 1))) / container.ControlList.Count;
                        if (double.IsNaN(control.Height)) control.Height = parentHeight - 6;
                    }
                    else
                    {
                        // Each cell takes one share of numMatrix rows and columns: with numMatrix
                        // 3, a panel 300 high and 400 wide gives (300 - 12) / 3 = 96 and (400 -
                        // 16) / 3 = 128.
                        if (double.IsNaN(control.Height)) control.Height = (parentHeight - (3 * (numMatrix + 1))) / numMatrix;
                        if (double.IsNaN(control.Width)) control.Width = (parentWidth - (4 * (numMatrix + 1))) / numMatrix;
                    }

                    // Delegate the rest to the child element
                    if (control is ISilverlightControlProvider)
                    {
                        ((ISilverlightControlProvider)control).AddSilverlightControl(transit.ControlList, clientFilters, serverFilters, layoutResults, ExecuteLayoutCallback, masterObjectGuid, screen);
                    }
                }

                // By this point the children have appended their transits to transit.ControlList.
                // The finished transit is then handed to ExecuteLayoutAndAddSilverlightControl
                // together with targetList and the callback.
                ExecuteLayoutAndAddSilverlightControl(transit, targetList, layoutResults, ExecuteLayoutCallback);

                return transit;
            }
            else
            {
                BoardReorderContainerControl container = this;
                TransitContainer transit = null;

                // The type tests run in this order, and any container that is not a
                // BoardBookControl, CarouselControl or TransitionContainerControl is treated as a
                // tab container.
                if (this is BoardBookControl) transit = new TransitBookContainer((BoardBookControl)this, masterObjectGuid);
                else if (this is CarouselControl) transit = new TransitCarousel((CarouselControl)this, masterObjectGuid);
                else if (this is TransitionContainerControl) transit = new TransitTransitionContainer((TransitionContainerControl)this, masterObjectGuid);
                else transit = new TransitTabContainer(this, masterObjectGuid);
                
                transit.ControlList = new List<TransitToolboxControl>();

                BoardClientUtils.RearrangeScreenObjects(container);
                // Iterate all children of this control
                foreach (FrameworkElement iteratedElement in container.ControlList)
                {
                    FrameworkElement control = container.GetUserDroppedObject(iteratedElement);

                    // Set default height and widths cause they are not in control
                    if (transit is TransitTabContainer)
                    {
                        var containerHeight = (container.ActualHeight != 0) ? container.ActualHeight : container.Height;
                        var containerWidth = (container.ActualWidth != 0) ? container.ActualWidth : container.Width;

                        // When GetUserDroppedObject returns the element itself, there is no header
                        // to allow for, so only the 6-unit margin on each side is removed.
                        if (control == iteratedElement)
                        {
                            if (double.IsNaN(control.Height)) control.Height = containerHeight - (2 * 6);
                            if (double.IsNaN(control.Width)) control.Width = containerWidth - (6 * 2);
                        }
                        else
                        {
                            if (double.IsNaN(control.Height))
                            {
                                // The height left for content subtracts the tab strip: a 300-high
                                // container with a 24-high TabPanel gives 300 - 24 - 12 = 264.
                                // Without a TabPanel, the wrapper's own actual height is
                                // subtracted instead.
                                var panel = BoardClientUtils.FindControl(container, typeof(TabPanel)).FirstOrDefault() as TabPanel;
                                if (panel != null)
                                {
                                    control.Height = containerHeight - panel.ActualHeight - (2 * 6);
                                }
                                else control.Height = containerHeight - iteratedElement.ActualHeight - (2*6);
                            }
                                
                            if (double.IsNaN(control.Width)) control.Width = containerWidth - (6 * 2);
                        }
                    }
                    else if (transit is TransitBookContainer)
                    {
                        // Book pages split the declared width in two, so a 600-wide book gives
                        // each child a width of 295 and the height minus 5. Unlike the tab branch,
                        // this uses the declared Width and Height, not the actual ones.
                        if (double.IsNaN(control.Height)) control.Height = container.Height - 5;
                        if (double.IsNaN(control.Width)) control.Width = (container.Width  / 2) - 5;
                    }

                    // Delegate the rest to the child element.
                    if (control is ISilverlightControlProvider)
                    {
                        var returnItem = ((ISilverlightControlProvider)control).AddSilverlightControl(transit.ControlList, clientFilters, serverFilters, layoutResults, ExecuteLayoutCallback, masterObjectGuid, screen);
                        if (iteratedElement is TabItem)
                        {
                            // For TabItem wrappers, the child's transit carries the tab header
                            // text, localized through Localize.Capsule.
                            returnItem.TabHeader = Localize.Capsule(((TabItem)iteratedElement).Header.ToString());
                        }
                    }
                }

                ExecuteLayoutAndAddSilverlightControl(transit, targetList, layoutResults, ExecuteLayoutCallback);

                return transit;
            }
        }
        #endregion
    }
}
