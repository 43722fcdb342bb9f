/*
 * Hosts a free-form page of toolbox controls for a designer and implements the designer interface
 * on top of it. Each child's position and stacking order live in attached Left, Top and ZIndex
 * values stored on the child. Any change to Children rebuilds the wrapper list that the XAML binds
 * to, resizes the canvas to enclose every control and restacks the controls. Thumbs on each
 * wrapper drive a preview rectangle while dragging, and the change is written back to the
 * control's position or size only when the drag ends. The isFirstDrag flag is shared by the resize
 * and move handlers and is reset when either kind of drag finishes. Drops from a tree view or a
 * report configurator add content at the drop point.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Telerik.Windows.Controls.DragDrop;
using Telerik.Windows.Controls.TreeView;
using System.Collections.Generic;
using BoardToolbox.Controls;
using System.Collections;
using BoardSharedStructures;
using BoardUtilities;
using BoardUILibrary;
using BoardSilverlightSharedStructures;
using GalaSoft.MvvmLight.Messaging;
using BoardServerInterface;
using BoardToolbox.Controls.DXGrid;

namespace BoardToolbox
{
    /// <summary>
    /// Interaction logic for BlackBoardPageDesigner.xaml
    /// </summary>
    public partial class BlackBoardPageDesigner : UserControl, IBoardPageDesigner, INotifyPropertyChanged
    {

        /// <summary>
        /// Layout controls that have not yet reported rendering. Each is removed as its
        /// notification arrives, and DesignerRendered fires once the list is empty; all access is
        /// under a lock on the list itself.
        /// </summary>
        List<IBoardToolboxControlWithLayout> m_Controls;

        #region Dependency Properties
        // Use a DependencyProperty as the backing store for Left.  This enables binding in Xaml
        public static readonly DependencyProperty LeftProperty = DependencyProperty.RegisterAttached("Left", typeof(double), typeof(BlackBoardPageDesigner), new PropertyMetadata(default(double)));

        // Use a DependencyProperty as the backing store for Top.  This enables binding in Xaml
        public static readonly DependencyProperty TopProperty = DependencyProperty.RegisterAttached("Top", typeof(double), typeof(BlackBoardPageDesigner), new PropertyMetadata(default(double)));

        // Use a DependencyProperty as the backing store for ZIndex.  This enables binding in Xaml
        public static readonly DependencyProperty ZIndexProperty = DependencyProperty.RegisterAttached("ZIndex", typeof(int), typeof(BlackBoardPageDesigner), new PropertyMetadata(default(int)));

        /// <summary>
        /// Children is a lazily created collection, so its change handler can be attached here
        /// after InitializeComponent. The wrapper list is created first because its getter only
        /// returns the field and never creates it.
        /// </summary>
        public BlackBoardPageDesigner()
        {
            mBindableChildren = new ObservableCollection<CompositeContainerWrapper>();
            this.isFirstDrag = true;
            
            InitializeComponent();

            Children.CollectionChanged += Children_CollectionChanged;

            // The XAML binds to CanvasWidth, CanvasHeight and BindableChildren on this same
            // object, and NotifyPropertyChanged keeps those bindings current.
            this.DataContext = this; //we need this to have DPs bound correctly
            this.AllowDrop = true;
            this.Drop += OnDrop;
            this.Loaded += BlackBoardPageDesigner_Loaded;;
            // The Telerik drag manager reports tree-view drags through these two handlers, while
            // the standard Drop event above handles report-configurator data.
            RadDragAndDropManager.AddDropInfoHandler(this, OnDropInfo);
            RadDragAndDropManager.AddDropQueryHandler(this, OnDropQuery);

        }

        #endregion

        private void BlackBoardPageDesigner_Loaded(object sender, RoutedEventArgs e)
        {
            // Sizes the canvas from any children that were loaded before the control appeared.
            this.updateSize();
        }


        public void UnselectAll()
        {

        }

        /// <summary>
        /// Handle the drop
        /// </summary>
        private void OnDropInfo(object sender, DragDropEventArgs e)
        {
            // Only collection payloads dragged with a TreeViewDragCue are handled; any other drag
            // leaves the cue untouched.
            var payload = e.Options.Payload as ICollection;
            var dragCue = e.Options.DragCue as TreeViewDragCue;
            if (payload == null || dragCue == null)
            {
                return;
            }
            else if (e.Options.Status == DragStatus.DropPossible)
            {
                dragCue.IsDropPossible = true;
            }
            else if (e.Options.Status == DragStatus.DropImpossible)
            {
                dragCue.DragActionContent = null;
                dragCue.IsDropPossible = false;
            }
            else if (e.Options.Status == DragStatus.DropComplete && payload.Count > 0 && payload.OfType<CartItem>().Any())
            {
                // Only the first CartItem is placed. Its Left and Top are set in designer
                // coordinates before its command runs, so the command can read the drop position.
                // For example, if the point converts to (200, 150), the item gets Left 190 and Top
                // 140.
                var treeViewItemData = payload.OfType<CartItem>().ElementAt(0);
                Point dropPoint = this.PointFromScreen(e.Options.CurrentDragPoint);
                treeViewItemData.Left = dropPoint.X - 10;
                treeViewItemData.Top = dropPoint.Y - 10;
                treeViewItemData.ExecuteActionCommand.Execute(null);
            }
        }

        private void OnDropQuery(object sender, DragDropQueryEventArgs e)
        {
            var payload = e.Options.Payload as ICollection;
            if (payload == null)
            {
                e.QueryResult = false;
                return;
            }
            // All() returns true when the payload holds no CartItem, so the drop is accepted
            // unless at least one CartItem is a room.
            bool anyRoomNodeInPayload = payload.OfType<CartItem>().All(item => !item.IsRoom);
            e.QueryResult = anyRoomNodeInPayload;
            // Marking the event handled ends the query here with this result.
            e.Handled = true;
        }


        void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The wrappers are rebuilt from scratch on every change, whatever its kind, so their
            // order always matches Children.
            BindableChildren.Clear();
            foreach(FrameworkElement item in Children)
            {
                BindableChildren.Add(new CompositeContainerWrapper {Control = item });
            }
            updateSize();
            // Only the first newly added element is raised to the top. On a remove or reset there
            // is no selection, so every child is just renumbered.
            updateZorder(e.NewItems != null && e.NewItems.Count > 0 ? (DependencyObject)e.NewItems[0] : null);
        }

        #region OverRides

        /// <summary>
        /// Ignore the base properties we never use
        /// </summary>
        protected override bool ShouldSerializeProperty(DependencyProperty dp)
        {
            // Returning false for these base properties leaves them out of the serialized page;
            // every other property goes to the base rule.
            if (dp == System.Windows.Controls.Control.BackgroundProperty ||
                dp == FrameworkElement.ContextMenuProperty ||
                dp == ContentControl.ContentProperty ||
                dp == FrameworkElement.LayoutTransformProperty ||
                dp == UIElement.AllowDropProperty ||
                dp == FrameworkElement.VerticalAlignmentProperty ||
                dp == FrameworkElement.HorizontalAlignmentProperty ||
                dp == FrameworkElement.CursorProperty ||
                dp == FrameworkElement.FocusVisualStyleProperty
                )
                return false;

            return base.ShouldSerializeProperty(dp);
        }

        /// <summary>
        /// We have no custom strings in content, so don't bother.
        /// </summary>
        /// <returns></returns>
        public override bool ShouldSerializeContent()
        {
            return false;
        }

        #endregion

        #region Event Handlers
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button selectedItem = sender as Button;
            if (selectedItem == null)
                return;

            // Each delete button's DataContext is the control it belongs to. The cast throws if
            // the context is set but is not a FrameworkElement.
            FrameworkElement content = (FrameworkElement)selectedItem.DataContext;

            if (content == null)
                return;

            // Listeners are told about the control before it is disposed and taken out of
            // Children. The removal then triggers the resize and restack in
            // Children_CollectionChanged.
            if (ObjectDeleted != null)
                ObjectDeleted.Invoke(this, content);
            if (content is IDisposable)
                ((IDisposable)content).Dispose();
            Children.Remove(content);
        }

        private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border selectedItem = sender as Border;


            // Clicking a control's border brings the control in its DataContext to the top of the
            // stacking order.
            if (selectedItem == null || (selectedItem != null && selectedItem.DataContext == null))
                return;

            updateZorder((DependencyObject)selectedItem.DataContext);
        }

        private CompositeContainerWrapper checkThumb(Thumb sender)
        {
            Thumb selectedItem = sender;
            if (selectedItem == null || (selectedItem != null && selectedItem.DataContext == null))
                return null;

            // Thumbs in the item template carry the wrapper as their DataContext; a thumb without
            // one yields null.
            return (CompositeContainerWrapper)selectedItem.DataContext;
        }
        private CompositeContainerWrapper updateRect(object sender, double HorizontalChange, double VerticalChange)
        {
            CompositeContainerWrapper actualItem = checkThumb(sender as Thumb);
            if (actualItem == null)
                return null;

            // The preview rectangle is shown while a drag is in progress and hidden again by
            // ThumbMoved or Thumb_DragCompleted.
            actualItem.RectOpacity = 1;

            //In the case of thumb, modify dimension appropriately to be positive
            if ((HorizontalChange + ((BoardToolboxControl)actualItem.Control).ConfigurationProperties.Width > 100) && (VerticalChange + ((BoardToolboxControl)actualItem.Control).ConfigurationProperties.Height > 100))
            {
                // The preview changes only when both new dimensions stay above 100; otherwise the
                // previous preview size is kept. For example, a width of 150 with a change of -60
                // gives 90, so neither dimension changes.
                actualItem.RectWidth = ((BoardToolboxControl)actualItem.Control).ConfigurationProperties.Width + HorizontalChange;
                actualItem.RectHeight = ((BoardToolboxControl)actualItem.Control).ConfigurationProperties.Height + VerticalChange;
            }


            return actualItem;
        }

        private void Thumb_DragDelta_1(object sender, DragDeltaEventArgs e)
        {
            // The preview starts from the stored size, which it keeps while a change would make
            // it too small.
            if (isFirstDrag)
                updateRect(sender, 0, 0);
            // A thumb without a wrapper makes actualItem null, and the first-drag branch below
            // then dereferences it.
            var actualItem = updateRect(sender, e.HorizontalChange, e.VerticalChange);
            //Just for the first stimulus: we want to set our margin to zero.
            if (isFirstDrag)
            {
                // Clears any offset left from a move so the resized preview sits on the control.
                actualItem.RectMargin = new Thickness(0);
                this.isFirstDrag = false;
            }
        }
        private void ThumbMoving(object sender, DragDeltaEventArgs e)
        {
            CompositeContainerWrapper actualItem;
            if (isFirstDrag)
            {
                // On the first move event the preview is sized to the control's stored size, with
                // zero change, before it is offset.
                actualItem = updateRect(sender, 0, 0);
                this.isFirstDrag = false;
            }
            else
            {
                actualItem = checkThumb(sender as Thumb);
            }

            // The margin offsets the preview rectangle from the control; ThumbMoved later applies
            // this offset to the stored position.
            actualItem.RectMargin = new Thickness(e.HorizontalChange, e.VerticalChange, 0, 0);
        }
        private void ThumbMoved(object sender, RoutedEventArgs e)
        {
            CompositeContainerWrapper actualItem = checkThumb(sender as Thumb);
            if (actualItem == null)
                return;

            this.isFirstDrag = true;
            actualItem.RectOpacity = 0;
            // Top is passed as the vertical change and Left as the horizontal change, matching
            // updatePosition's parameter order.
            updatePosition(actualItem.Control, actualItem.RectMargin.Top, actualItem.RectMargin.Left);
            // The margin is cleared after the position is applied, so the next drag's preview
            // starts on the control.
            actualItem.RectMargin = new Thickness(0, 0, 0, 0);

            //reset the canvas size because we moved the item
            this.updateSize();
        }

        /// <summary>
        /// Writes the previewed size into the control's configuration when a resize thumb is
        /// released.
        /// </summary>
        private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            CompositeContainerWrapper actualItem = checkThumb(sender as Thumb);
            // A click without a drag raises no DragDelta before this: the size stays as it is.
            if (actualItem == null || isFirstDrag)
                return;

            this.isFirstDrag = true;
            actualItem.RectOpacity = 0;
            ((BoardToolboxControl)actualItem.Control).ConfigurationProperties.Width = actualItem.RectWidth;
            ((BoardToolboxControl)actualItem.Control).ConfigurationProperties.Height = actualItem.RectHeight;

            //reset the canvas size because we modified the dimensions
            this.updateSize();
        }
        #endregion

        #region Private Methods
        //set the size of the designer to the enclosing rectangle of all the controls within, so that it will display correctly in the parent control.
        private void updateSize()
        {
            // With no children the canvas collapses to zero size instead of calling Max on an
            // empty sequence.
            if (Children.Count == 0)
            {
                CanvasWidth = CanvasHeight = 0;
                return;
            }

            // Uses the right and bottom edges of the farthest controls. For example, one control
            // at Left 10 with Width 100 and another at Left 200 with Width 50 give a CanvasWidth
            // of 250. Children that are not BoardToolboxControl are not counted.
            CanvasWidth = Children.OfType<BoardToolboxControl>().Max(p => (double)p.GetValue(LeftProperty) + p.ConfigurationProperties.Width);
            CanvasHeight = Children.OfType<BoardToolboxControl>().Max(p => (double)p.GetValue(TopProperty) + p.ConfigurationProperties.Height);
        }

        //set the z-index of the controls. We need the z-index to be in order from o..n-1
        private void updateZorder(DependencyObject selected)
        {
            int counter = 0;
            // Walks the children from lowest to highest current ZIndex. The selected one gets
            // Children.Count and the others get 1, 2, ... in their old order. For example, with
            // ZIndex 1, 2, 3 and the first one selected, the others become 1 and 2 and the
            // selected one becomes 3.
            foreach (var child in Children.OrderBy(x => (int)x.GetValue(ZIndexProperty)))
            {
                if (child == selected)
                {
                    child.SetValue(ZIndexProperty, Children.Count);
                }
                else
                {
                    child.SetValue(ZIndexProperty, ++counter);
                }
            }
        }
        private void updatePosition(DependencyObject actualItem, double verticalChange, double horizontalChange)
        {
            // Adds the offset, then clamps each coordinate at zero so a control cannot be moved
            // above or left of the canvas. For example, Top 5 moved by -20 gives -15, which is
            // stored as 0.
            actualItem.SetValue(TopProperty, (double)(actualItem.GetValue(TopProperty)) + verticalChange);
            actualItem.SetValue(LeftProperty, (double)(actualItem.GetValue(LeftProperty)) + horizontalChange);
            if ((double)(actualItem.GetValue(TopProperty)) < 0)
            {
                actualItem.SetValue(TopProperty, 0d);
            }
            if ((double)(actualItem.GetValue(LeftProperty)) < 0)
            {
                actualItem.SetValue(LeftProperty, 0d);
            }
        }
        #endregion

        #region INotifyPropertyChanged Values

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Only CanvasWidth and CanvasHeight raise this event.
        /// </summary>
        protected void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        #region IBoardPageDesigner Members

        public void Dispose()
        {
            // Bindings are cleared and handlers detached first, so disposing the children cannot
            // run Children_CollectionChanged against a control that is being torn down.
            BindingOperations.ClearAllBindings(this);
            this.Loaded -= BlackBoardPageDesigner_Loaded;

            Children.CollectionChanged -= Children_CollectionChanged;

            //drop all tuners
            BoardDesignersUtilities.DisposeChildren(Children);

            this.CommandBindings.Clear();

            if (m_currentScreen != null)
            {
                // Breaks the link in both directions between the owning screen and this designer.
                m_currentScreen.PageDesigner = null;
                m_currentScreen = null;
            }

            if (m_Children != null)
            {
                BoardDesignersUtilities.DisposeChildren(m_Children);
                m_Children = null;
            }
        }

        [XmlIgnore()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<IBoardToolboxControl> ScreenTemplateControls
        {
            get
            {
                // Each read returns a new empty list, so additions to it are not kept.
                return new List<IBoardToolboxControl>();
            }
        }

        [XmlIgnore()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReadOnlyCollection<UIElement> SelectedControls
        {
            // No selection is tracked, so this is always empty.
            get { return new ReadOnlyCollection<UIElement>(new List<UIElement>()); }
        }

        [XmlIgnore()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CommandStack CmdStack
        {
            get { return null; }
        }

		[XmlIgnore()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FrameworkElement TrueCanvas
        {
            // Returns the currentListbox element defined in the XAML.
            get { return this.currentListbox; }
        }

        public void InitializeChildrenForDesignerRenderedNotification()
        {
            // A new list replaces any earlier one on each call, so controls from a previous call
            // are no longer tracked here.
            m_Controls = new List<IBoardToolboxControlWithLayout>();
            BoardToolboxControlWithLayout blayout;
            lock (m_Controls)
            {
                foreach (UIElement element in AllChildren)
                {
                    blayout = element as BoardToolboxControlWithLayout;
                    // Waits only on layouts that can still render: not yet rendered, not blocked
                    // and able to execute.
                    if (blayout != null && !blayout.IsLayoutRendered && !blayout.HasLayoutExecutionBeenBlocked && blayout.CanExecute())
                    {
                        // Only the rendered-or-failed event is subscribed, so a failed layout also
                        // counts as finished and cannot stall DesignerRendered.
                        blayout.BoardLayoutRenderedOrFailed += control_BoardLayoutRendered;
                        m_Controls.Add(blayout);
                    }
                }
            }
            // With nothing to wait for, DesignerRendered is raised straight away.
            if (m_Controls.Count == 0)
                OnDesignerRendered();
        }

        void control_BoardLayoutRendered(IBoardToolboxControlWithLayout control)
        {
            lock (m_Controls)
            {
                // Unsubscribing from both events means each control is counted at most once.
                control.BoardLayoutRendered -= control_BoardLayoutRendered;
                control.BoardLayoutRenderedOrFailed -= control_BoardLayoutRendered;
                m_Controls.Remove(control);
                // Runs inside the lock, so the event is raised before another notification can
                // change the list.
                if (m_Controls.Count == 0)
                    OnDesignerRendered();
            }
        }

        protected void OnDesignerRendered()
        {
            if (DesignerRendered != null)
                DesignerRendered(this, new EventArgs());
        }

        public void MarkAllLayoutsAsRendered(string dbName)
        {
            // Each mark method passes a rendered flag and an optional database name to the shared
            // helper; a null name covers all databases.
            BoardDesignersUtilities.MarkAllLayoutsCore(true, dbName, this);
        }

        public void MarkAllLayoutsAsRendered()
        {
            BoardDesignersUtilities.MarkAllLayoutsCore(true, null, this);
        }

        public void MarkAllLayoutsAsNotRendered(string dbName)
        {
            BoardDesignersUtilities.MarkAllLayoutsCore(false, dbName, this);
        }

        public void MarkAllLayoutsAsNotRendered()
        {
            BoardDesignersUtilities.MarkAllLayoutsCore(false, null, this);
        }

        public event EventHandler DesignerRendered;

        /// <summary>
        /// Gives the interface the same observable collection, so changes made through the
        /// interface also run Children_CollectionChanged.
        /// </summary>
        IList IBoardPageDesigner.Children
        {
            get { return Children; }
        } 

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public List<UIElement> AllChildrenForPrinting
        {
            get
            {
                // Both child lists are built by the shared helper from the top-level Children on
                // every read.
                return Utils.GetAllChildrenForPrinting(Children);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public List<UIElement> AllChildren
        {
            get
            {
                return Utils.GetAllChildren(Children);
            }
        }

        /// <summary>
        /// TrueHeight
        /// </summary>
        [XmlIgnore()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double TrueHeight
        {
            // Reports the rendered height rather than the CanvasHeight computed from the controls.
            get { return this.ActualHeight; }
        }

        /// <summary>
        /// Clipboard, delete and align commands are always reported as unavailable on this
        /// designer.
        /// </summary>
        public bool CanPaste()
        {
            return false;
        }

        public bool CanCopy()
        {
            return false;
        }

        public bool CanCut()
        {
            return false;
        }

        public bool CanDelete()
        {
            return false;
        }

        public bool CanAlign()
        {
            return false;
        }

        private BoardSharedStructures.Screen m_currentScreen;

        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoardSharedStructures.Screen OwnerScreen
        {
            get { return m_currentScreen; }
            set { m_currentScreen = value; }
        }

        public void RegisterCanvasName(string p, FrameworkElement img2)
        {
            // Registers the name in this control's name scope so the element can be found by that
            // name.
            this.RegisterName(p, img2);
        }

        public Point GetPosition(FrameworkElement frameworkElement)
        {
            // Reads the attached Left and Top values, so it matches the coordinates used by drag,
            // drop and updateSize.
            return new Point()
            {
                X = GetLeft(frameworkElement),
                Y = GetTop(frameworkElement)
            };
        }

        public void SetPosition(FrameworkElement frameworkElement, Point p)
        {
            SetLeft(frameworkElement, p.X);
            SetTop(frameworkElement, p.Y);
        }

        public void PrintingCompleted()
        {
            // Every printable child is cast to BoardToolboxControl, which throws for any child of
            // another type.
            foreach (BoardToolboxControl tuner in AllChildrenForPrinting)
            {
                tuner.PrintingCompleted();
            }
        }

        public void PrepareForPrinting()
        {
            // The null check cannot catch a child of another type, because the foreach cast throws
            // before it runs.
            foreach (BoardToolboxControl tuner in AllChildrenForPrinting)
            {
                if (tuner != null)
                    tuner.PrepareForPrinting();
            }
        }

        public void PreviewLayoutInvalidated(Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb)
        {
            // Invalidation is delegated to the shared helper; the Guid names a layout to skip and
            // the string can restrict the work to one database.
            BoardDesignersUtilities.PreviewLayoutInvalidated(doNotInvalidateThisLayout, invalidateOnlyThisDb, this);
        }

        public void LayoutInvalidated(Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb)
        {
            BoardDesignersUtilities.LayoutInvalidated(doNotInvalidateThisLayout, invalidateOnlyThisDb, this);
        }

        void LayoutInvalidated(Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb, bool refreshTuners)
        {
            BoardDesignersUtilities.LayoutInvalidated(doNotInvalidateThisLayout, invalidateOnlyThisDb, refreshTuners, this);
        }

        public void RefreshStringSubstitutionControls()
        {
            BoardDesignersUtilities.RefreshStringSubstitutionControls(this);
        }

        ContextMenu IBoardPageDesigner.ContextMenu
        {
            get { return this.ContextMenu; }
            set { this.ContextMenu = value; }
        }

        event ContextMenuEventHandler IBoardPageDesigner.ContextMenuOpening
        {
            add { this.ContextMenuOpening += value; }
            remove { this.ContextMenuOpening -= value; }
        }

        #endregion

        #region BoardToolboxControl Members

        public void DeleteObject(UIElement element)
        {
        }

        public void SelectControl(UIElement element)
        {
        }

        public Guid ID
        {
            // The designer has no identity of its own and always reports Guid.Empty.
            get { return Guid.Empty; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public bool IsActive { get; set; }


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EnablesRefresh
        {
            get { return true; }
        }
        public event ObjectDeletedDelegate ObjectDeleted;
        public event EventHandler ObjectDoubleClicked;
        public event ObjectInsertedDelegate ObjectInserted;
        public event EventHandler SelectionChanged;

        public void AlignLefts()
        {
            throw new NotImplementedException();
        }

        public void AlignCenters()
        {
            throw new NotImplementedException();
        }

        public void AlignRights()
        {
            throw new NotImplementedException();
        }

        public void AlignTops()
        {
            throw new NotImplementedException();
        }

        public void AlignMiddles()
        {
            throw new NotImplementedException();
        }

        public void AlignBottoms()
        {
            throw new NotImplementedException();
        }

        public void MakeSameWidth()
        {
            throw new NotImplementedException();
        }

        public void MakeSameHeight()
        {
            throw new NotImplementedException();
        }

        public void MakeSameBoth()
        {
            throw new NotImplementedException();
        }

        public ReadOnlyCollection<UIElement> GetSelectedElements()
        {
            return new ReadOnlyCollection<UIElement>(new List<UIElement>());
        }

        public void ApplyScreenTemplate()
        {
            throw new NotImplementedException();
        }

        [XmlIgnore()]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid CopyFromScreen
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public void BringForward()
        {
            throw new NotImplementedException();
        }

        public void BringToFront()
        {
            throw new NotImplementedException();
        }

        public void SendBackward()
        {
            throw new NotImplementedException();
        }

        public void SendToBack()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Undo/Redo Stuff
        public void UndoCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Undo and redo are always reported as unavailable.
            e.CanExecute = false;
        }

        public void UndoExecuted(object target, ExecutedRoutedEventArgs e)
        {
            throw new NotImplementedException();
        }

        public void RedoCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
        }

        public void RedoExecuted(object target, ExecutedRoutedEventArgs e)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region standard Tuner methods
        public void AddObject(DataObject data)
        {
		}

        public void OnDrop(object sender, DragEventArgs e) 
        {
            // Only report-configurator drags are handled, and within them only entity-member
            // items; any other data is ignored.
            if (e.Data.GetDataPresent(typeof(ReportConfiguratorDDContainer)))
            {
                ReportConfiguratorDDContainer dragData = (ReportConfiguratorDDContainer)(e.Data.GetData(typeof(ReportConfiguratorDDContainer)));
                ReportConfiguratorItem item = dragData.Data;
                {
                    if (item is EntityMemberReportConfiguratorItem)
                    {
                        // Requires OwnerScreen to be set, since its Guid is read below for the
                        // data view and the refresh message.
                        var emf = (EntityMemberReportConfiguratorItem)item;
                        // fetch selection passed from server so that user need not select another layout.
                        UserSelection selection = BoardServerInterface.BoardServerInterface.CrawlerGetSelect(emf.DbName, emf.EntityIdx, emf.MemberIdx);

                        //create a layout based upon the following value set
                        CoreLayout layoutData = BoardServerInterface.BoardServerInterface.CrawlerGetLayout(emf.DbName, emf.EntityIdx);
                        //now create dataview tuner
                        DXDataViewControl dataView = DXDataViewControl.Create(layoutData, selection, OwnerScreen.Guid);

                        CompositeContainerWithDataviewMaster LC = new CompositeContainerWithDataviewMaster(dataView, item.Name);
                        Point p = e.GetPosition(this);
                        // Positions the new container 10 units up and left of the drop point, the
                        // same offset used for tree-view drops.
                        LC.SetValue(LeftProperty, p.X - 10);
                        LC.SetValue(TopProperty, p.Y - 10);
                        // Adding to Children runs Children_CollectionChanged, which wraps, sizes
                        // and brings the new container to the top.
                        this.Children.Add(LC);
                        // Tells listeners to refresh the owning screen now that it has new
                        // content.
                        Messenger.Default.Send<ScreenRefreshingMessage>(new ScreenRefreshingMessage(this.OwnerScreen.Guid, Guid.Empty));
 
                    }
                }
            }

            
        }
        #endregion

        #region IBoardToolboxControl Members

        public ControlConfigurationProperties ConfigurationProperties
        {
            get
            {
                // Created on first read; the setter ignores its value, so the same instance is
                // always returned.
                return mConfigurationProperties ?? (mConfigurationProperties = new ControlConfigurationProperties());
            }
            set { }
        }
        public void NotifyDataEntryStatus()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<ITunerState> Tuners
        {
            get { throw new NotImplementedException(); }
        }

        private ControlConfigurationProperties mConfigurationProperties;

        public ATOEntityConfigurationHashtable ATOEntityConfiguration
        {
            get
            {
                // No entity configuration is kept: the getter always returns null and the setter
                // ignores its value.
                return null;
            }
            set
            {
            }
        }

        public void SaveDataEntry(bool disableRefresh)
        {
            throw new NotImplementedException();
        }

        public void UndoDataEntry()
        {
            throw new NotImplementedException();
        }

        public void ResetContainer(bool refresh)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IVisitableItem Members

        ~BlackBoardPageDesigner()
        {
        }

        public IEnumerable GetChildren()
        {
            // Visitors see only the top-level children, not controls nested inside them.
            return Children;
        }
        #endregion

        #region Attached DP Stuff
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public static double GetLeft(DependencyObject obj)
        {
            // The attached getters cast directly, so the value must have been stored as the
            // registered type: double for Left and Top, int for ZIndex.
            return (double)obj.GetValue(LeftProperty);
        }

        public static void SetLeft(DependencyObject obj, double value)
        {
            obj.SetValue(LeftProperty, value);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public static double GetZIndex(DependencyObject obj)
        {
            // ZIndex is stored as an int but exposed as a double.
            return (int)obj.GetValue(ZIndexProperty);
        }

        public static void SetZIndex(DependencyObject obj, double value)
        {
            // The cast truncates toward zero, so SetZIndex(obj, 2.7) stores 2.
            obj.SetValue(ZIndexProperty, (int)value);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public static double GetTop(DependencyObject obj)
        {
            return (double)obj.GetValue(TopProperty);
        }

        public static void SetTop(DependencyObject obj, double value)
        {
            obj.SetValue(TopProperty, value);
        }

        /// <summary>
        /// The collection of controls contained in this canvas, which we can then do stuff with them (like serialize)
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<FrameworkElement> Children
        {
            get
            {
                // Created on first use, so it is never null for callers.
                if (m_Children == null)
                {
                    m_Children = new ObservableCollection<FrameworkElement>();
                }
                return m_Children;
            }
        }
        private ObservableCollection<FrameworkElement> m_Children;

        private double mWidth;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double CanvasWidth
        {
            get { return mWidth; }
            // Setting the value always raises PropertyChanged, even when it has not changed, so
            // the bound canvas size is refreshed each time updateSize runs.
            set { mWidth = value; NotifyPropertyChanged("CanvasWidth"); } 
        }

        private double mHeight;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double CanvasHeight
        {
            get { return mHeight; }
            set { mHeight = value; NotifyPropertyChanged("CanvasHeight"); } 
        }
        #endregion


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public ObservableCollection<CompositeContainerWrapper> BindableChildren
        {
            // Holds one wrapper per child, and XAML binds to it. It is rebuilt only by
            // Children_CollectionChanged, so it should not be edited directly.
            get { return mBindableChildren; }
        }
        private ObservableCollection<CompositeContainerWrapper> mBindableChildren;
        /// <summary>
        /// Set to true by the constructor and at the end of every move or resize. The first
        /// DragDelta of a drag clears it after setting the preview to the control's stored size.
        /// While it is still true, Thumb_DragCompleted treats the release as a click and changes
        /// nothing.
        /// </summary>
        private bool isFirstDrag;
    }


}
