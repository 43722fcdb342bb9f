/*
 * Provides a free-position design surface, built on an ink canvas, where screen controls are
 * dropped, pasted, selected, moved, resized, aligned and deleted. Every insertion, removal, move
 * and resize is pushed onto a command stack that the Undo and Redo bindings replay. OnInitialized
 * wires bindings, commands and selection and mouse handlers, and the first Loaded event finds
 * sibling canvases in the parent panel for guide lines, background and screen template.
 * Design-mode changes from the shared context switch paste formats and reach child controls, and
 * Dispose reverses the subscriptions and disposes children.
 */
namespace BoardToolbox {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;
    using BoardBaseClasses;
    using BoardCapsuleManager;
    using BoardClientLibrary;
    using BoardProcedures;
    using BoardSharedStructures;
    using BoardSilverlightSharedStructures;
    using BoardToolbox.Controls;
    using BoardToolbox.Controls.DXGrid;
    using BoardUtilities;
    using GalaSoft.MvvmLight.Messaging;
    using Microsoft.CSharp.RuntimeBinder;
    using ViewModelUtils;
    using BoardUtilities.Globalization;
    /// <summary>
    /// Marked serializable, so every event below is tagged to keep its subscriber list out of the
    /// serialized state. The ShouldSerializeProperty override separately decides which dependency
    /// properties go into saved XAML.
    /// </summary>
    [Serializable]
    public class CoordinatesPageDesigner : BoardInkCanvas, IBoardPageDesigner, IInputElement, IBoardConfigurableControl, IATOContainer, IVisitableItem, IDisposable, ICoordinateControl {
        /// <summary>
        /// Shared opacity of the four dashed guide lines built in
        /// CoordinatesPageDesigner_MouseDown; 0.5 lets the controls under the lines stay visible.
        /// </summary>
        private const double opacity = 0.5;
        /// <summary>
        /// Selection saved when the mouse goes down with Ctrl held.
        /// CoordinatesPageDesigner_SelectionChanged merges it with the new selection, then sets it
        /// back to null so the merge happens once per click.
        /// </summary>
        [NonSerialized]
        private ReadOnlyCollection<UIElement> m_previousSelectedElements;

        /// <summary>
        /// Raised by ScreenObject_MouseDoubleClick when two left presses fall within the system
        /// double-click time.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event EventHandler ObjectDoubleClicked;

        /// <summary>
        /// Raised after a control has been added to Children by AddUIElementToDesigner or
        /// ManageDropperObject, before the undo item is queued.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event ObjectInsertedDelegate ObjectInserted;

        /// <summary>
        /// Raised by DeleteObject with the element (or null when it is not a FrameworkElement)
        /// while the element is still in Children.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event ObjectDeletedDelegate ObjectDeleted;

        /// <summary>
        /// Created lazily by the ConfigurationProperties getter, so reading that property never
        /// returns null.
        /// </summary>
        private PageDesignerConfigurationProperties _configurationProperties;

        /// <summary>
        /// Created in OnInitialized, so CmdStack returns null until the control has been
        /// initialized; every undo item of this designer goes here.
        /// </summary>
        private CommandStack _cmdStack;

        /// <summary>
        /// Contains guid of the screen from which copy was performed
        /// </summary>
        private Guid m_copyFromScreen;

        /// <summary>
        /// Used to double click on Screen Object
        /// </summary>
        [NonSerializedAttribute()]
        private DateTime m_currentTimer;

        /// <summary>
        /// Shows whether an object of this Ink Canvas is moving or not
        /// Used for Alignment Tool
        /// </summary>
        private Boolean m_moving;

        /// <summary>
        /// Used for Alignment Tool
        /// </summary>
        private Line m_verticalLineL;

        /// <summary>
        /// Used for Alignment Tool
        /// </summary>
        private Line m_verticalLineR;

        /// <summary>
        /// Used for Alignment Tool
        /// </summary>
        private Line m_horizontalLineTop;

        /// <summary>
        /// Used for Alignment Tool
        /// </summary>
        private Line m_horizontalLineBottom;

        /// <summary>
        /// Canvas that contains alignment lines
        /// </summary>
        private Canvas m_rulerCanvas;

        /// <summary>
        /// Background template canvas
        /// </summary>
        private Canvas m_backgroundCanvas;

        /// <summary>
        /// Screen template canvas
        /// </summary>
        private Canvas m_templateCanvas;

        /// <summary>
        /// Screen template canvas that holds the clickable controls
        /// </summary>
        private Canvas m_clickableTemplateCanvas;

        /// <summary>
        /// The owner screen of this page designer
        /// </summary>
        private Screen m_ownerScreen;

        /// <summary>
        /// Guid of the screen from which is copied from
        /// <remarks>this property is used among the layouts loaded from the data model</remarks>
        /// </summary>
        [XmlIgnore, DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public Guid CopyFromScreen {
            get { return m_copyFromScreen; }
            set { m_copyFromScreen = value; }
        }

        /// <summary>
        /// Gets/sets the screen that contains this page designer
        /// </summary>
        [XmlIgnore, DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public Screen OwnerScreen {
            get { return m_ownerScreen; }
            set { m_ownerScreen = value; }
        }

        /// <summary>
        /// Gets/sets whether the move is enabled
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden), XmlIgnore]
        public new Boolean MoveEnabled {
            get { return base.MoveEnabled; }
            set { base.MoveEnabled = value; }
        }

        /// <summary>
        /// Gets/sets whether the resize is enabled
        /// </summary>
        [XmlIgnore, DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public new Boolean ResizeEnabled {
            get { return base.ResizeEnabled; }
            set { base.ResizeEnabled = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CoordinatesPageDesigner() {
            // Focusable follows the shared context's IsDesignMode, so the surface takes keyboard
            // focus only while screens are being designed.
            Binding focusableProperty = new Binding("IsDesignMode") {
                Source = BoardContext.Current
            };
            SetBinding(FocusableProperty, focusableProperty);
            // No focus rectangle and no arrow-key focus movement, which leaves arrow keys to the
            // ink canvas selection.
            FocusVisualStyle = null;
            KeyboardNavigation.SetDirectionalNavigation(this, KeyboardNavigationMode.None);

            // CoordinatesPageDesigner_Loaded detaches itself, so the template canvases are looked
            // up only on the first load.
            Loaded += (CoordinatesPageDesigner_Loaded);
        }

        /// <summary>
        /// Returns the CommandBindingCollection collection.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public new CommandBindingCollection CommandBindings {
            get { return base.CommandBindings; }
        }

        /// <summary>
        /// Exposes the designer itself as the element that hosts the controls; callers use it when
        /// they need the drawing surface rather than the interface.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public FrameworkElement TrueCanvas {
            get { return this; }
        }

        /// <summary>
        /// Gets/sets the ATO entity configuration hashtable of the designer
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
        public ATOEntityConfigurationHashtable ATOEntityConfiguration {
            get { return m_ATOEntityConfiguration; }
            set { m_ATOEntityConfiguration = value; }
        }

        /// <summary>
        /// Initialized inline, so ATOEntityConfiguration starts as an empty table rather than null;
        /// a null assigned through the setter is kept as is.
        /// </summary>
        private ATOEntityConfigurationHashtable m_ATOEntityConfiguration = new ATOEntityConfigurationHashtable();

        /// <summary>
        /// Performs when Selection of the Ink Canvas is moved
        /// Used for Alignment Tool
        /// </summary>
        private void CoordinatesPageDesigner_SelectionMoved(object sender, EventArgs e) {
            // Guide lines belong to one press-and-drag; once the ink canvas reports the move as
            // done they are removed from the ruler canvas.
            if (m_rulerCanvas != null) { m_rulerCanvas.Children.Clear(); }
        }

        /// <summary>
        /// Performs when Selection of the Ink Canvas is resized
        /// Used for Alignment Tool
        /// </summary>
        private void CoordinatesPageDesigner_SelectionResized(object sender, EventArgs e) {
            if (m_rulerCanvas != null) { m_rulerCanvas.Children.Clear(); }
        }

        /// <summary>
        /// Ends the drag that CoordinatesPageDesigner_MouseDown started, so MouseMove stops
        /// repositioning guide lines and they are removed.
        /// </summary>
        private void CoordinatesPageDesigner_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            m_moving = false;
            if (m_rulerCanvas != null) { m_rulerCanvas.Children.Clear(); }
        }

        /// <summary>
        /// Only drags that began with exactly one selected element set m_moving; only those drags
        /// update the lines, which MouseDown created and hid.
        /// </summary>
        private void CoordinatesPageDesigner_MouseMove(object sender, MouseEventArgs e) {
            if (m_moving) {
                ReadOnlyCollection<UIElement> readOnlyCollection = GetSelectedElements();
                ShowAlignmentLines(readOnlyCollection);
            }
        }

        /// <summary>
        /// Shows the vertical and horizontal lines when an object of the Designer has been added, resized or moved
        /// </summary>
        /// <param name="elements">List of selected UIElements</param>
        public void ShowAlignmentLines(IList<UIElement> elements) {
            // For each selected framework element the ink canvas feedback adorner is read from the
            // element's adorner layer; its top-left, moved into designer coordinates, and its
            // desired size give the current outline being dragged.
            foreach (var o in elements) {
                if (o is FrameworkElement) {
                    var fr = o as FrameworkElement;
                    var adorner = GetInkCanvasFeedbackAdorner(AdornerLayer.GetAdornerLayer(fr));
                    // The four line fields are only assigned in CoordinatesPageDesigner_MouseDown,
                    // which runs first in a drag. A missing adorner or ruler canvas leaves the
                    // lines where they are.
                    if (adorner != null && m_rulerCanvas != null) {
                        Point p = adorner.TranslatePoint(new Point(0, 0), this);

                        m_verticalLineL.Visibility = Visibility.Visible;
                        m_verticalLineR.Visibility = Visibility.Visible;
                        m_horizontalLineBottom.Visibility = Visibility.Visible;
                        m_horizontalLineTop.Visibility = Visibility.Visible;
                        // Each line sits 10 units inside an adorner edge. Example: adorner at
                        // (200, 100) with desired size 120 x 80 puts the vertical lines at x 210
                        // and 310 and the horizontal lines at y 110 and 170.
                        double left = p.X + 10;
                        m_verticalLineL.X1 = left;
                        m_verticalLineL.X2 = left;

                        double right = p.X + adorner.DesiredSize.Width - 10;
                        m_verticalLineR.X1 = right;
                        m_verticalLineR.X2 = right;

                        double bottom = p.Y + 10;
                        m_horizontalLineBottom.Y1 = bottom;
                        m_horizontalLineBottom.Y2 = bottom;

                        double top = p.Y + adorner.DesiredSize.Height - 10;
                        m_horizontalLineTop.Y1 = top;
                        m_horizontalLineTop.Y2 = top;
                    }
                }
            }
        }

        /// <summary>
        /// Any press inside the designer turns off auto play on the owner screen before the
        /// selection logic runs, as a preview handler.
        /// </summary>
        private void CoordinatesPageDesigner_MouseDown(object sender, MouseButtonEventArgs e) {
            if (OwnerScreen != null) {
                OwnerScreen.DisableAutoPlay = true;
            }

            // With Ctrl held, the selection before the click is kept so
            // CoordinatesPageDesigner_SelectionChanged can add it back once the ink canvas
            // replaces the selection with the clicked item.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) {
                m_previousSelectedElements = GetSelectedElements();
            } else {
                m_previousSelectedElements = null;
            }
            ReadOnlyCollection<UIElement> readOnlyCollection = GetSelectedElements();
            // Guide lines are prepared only for a single selected element; with none or several,
            // m_moving stays false and no lines follow the drag.
            if (readOnlyCollection.Count == 1) {
                // Left and Top are NaN when never set on the element, so an element with no
                // position counts as sitting at 0.
                Double initX = (Double)((readOnlyCollection[0].GetValue(InkCanvas.LeftProperty)));
                if (Double.IsNaN(initX)) {
                    initX = 0;
                }
                Double initY = (Double)((readOnlyCollection[0].GetValue(InkCanvas.TopProperty)));
                if (Double.IsNaN(initY)) {
                    initY = 0;
                }
                m_moving = true;

                // The lines are rebuilt on every press, after clearing the previous ones. They
                // span the whole designer height or width at the element's left, right, top and
                // bottom edges, each with its own colour and a 2-on, 4-off dash.
                if ((m_rulerCanvas != null)) {
                    //Create the rules and add them to the canvas where the selected element are moved.
                    m_rulerCanvas.Children.Clear();
                    m_verticalLineL = new Line {
                        X1 = initX,
                        X2 = initX,
                        Y1 = 0,
                        Y2 = ActualHeight,

                        Stroke = Brushes.Red,
                        StrokeThickness = 2,
                        Opacity = opacity,
                        StrokeDashArray = new DoubleCollection(new[] {
                            2.0, 4.0
                        })
                    };
                    m_rulerCanvas.Children.Add(m_verticalLineL);

                    m_verticalLineR = new Line {
                        X1 = initX + readOnlyCollection[0].DesiredSize.Width,
                        X2 = initX + readOnlyCollection[0].DesiredSize.Width,
                        Y1 = 0,
                        Y2 = ((InkCanvas)sender).ActualHeight,
                        Stroke = Brushes.Green,
                        StrokeThickness = 2,
                        Opacity = opacity,
                        StrokeDashArray = new DoubleCollection(new[] {
                            2.0, 4.0
                        }),
                    };
                    m_rulerCanvas.Children.Add(m_verticalLineR);

                    m_horizontalLineTop = new Line {
                        X1 = 0,
                        X2 = ActualWidth,
                        Y1 = initY,
                        Y2 = initY,
                        Stroke = Brushes.RoyalBlue,
                        StrokeThickness = 2,
                        Opacity = opacity,
                        StrokeDashArray = new DoubleCollection(new[] {
                            2.0, 4.0
                        }),
                    };
                    m_rulerCanvas.Children.Add(m_horizontalLineTop);

                    m_horizontalLineBottom = new Line {
                        X1 = 0,
                        X2 = ActualWidth,
                        Y1 = initY + readOnlyCollection[0].DesiredSize.Height,
                        Y2 = initY + readOnlyCollection[0].DesiredSize.Height,
                        Stroke = Brushes.Orange,
                        StrokeThickness = 2,
                        Opacity = opacity,
                        StrokeDashArray = new DoubleCollection(new[] {
                            2.0, 4.0
                        }),
                    };
                    m_rulerCanvas.Children.Add(m_horizontalLineBottom);
                    // Lines start hidden and become visible only when ShowAlignmentLines runs from
                    // a mouse move, so a plain click shows nothing.
                    m_verticalLineL.Visibility = Visibility.Hidden;
                    m_verticalLineR.Visibility = Visibility.Hidden;
                    m_horizontalLineBottom.Visibility = Visibility.Hidden;
                    m_horizontalLineTop.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Returns the feedback adorner of the InkCanvas among the direct children of this element
        /// </summary>
        /// <returns></returns>
        public Adorner GetInkCanvasFeedbackAdorner(DependencyObject childUiEl) {

            // A null element, such as a missing adorner layer, yields null instead of an
            // exception.
            if (childUiEl == null) {
                // case of null element
                return null;
            }
            // UpdateLayout forces a pending measure and arrange. If the element still has no valid
            // arrange, the adorner tree is not built yet, and a critical client exception is
            // thrown rather than returning a wrong result.
            if (childUiEl is FrameworkElement) {
                ((FrameworkElement)childUiEl).UpdateLayout();
                if (!((FrameworkElement)childUiEl).IsArrangeValid) {
                    throw new BoardClientException(Localize.Me("(debug) The element has not yet been measured. The complete control hierarchy has not yet been created. You need to perform this operation after the layout has been determined (for example in the OnRender method).\r\nIf you are using Windows Vista with the Taskbar AutoHide please disable this option and restart Board."), ExceptionTypeEnum.Critical);
                }
            }

            // Only direct visual children are searched; nested adorners are never returned.
            int numChildren = System.Windows.Media.VisualTreeHelper.GetChildrenCount(childUiEl);
            for (int i = 0; i < numChildren; i++) {
                DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(childUiEl, i);
                // The feedback adorner is recognised by the name its ToString returns, not by a
                // type test, and is then cast to Adorner.
                if (child.ToString() == "MS.Internal.Controls.InkCanvasFeedbackAdorner") {
                    return (Adorner)child;
                }
            }

            return null;
        }

        /// <summary>
        /// These are the properties this class sets itself through bindings, code or the ink
        /// canvas. Keeping them out of saved XAML stops a reloaded designer from carrying fixed
        /// values where OnInitialized and the constructor rebuild them.
        /// </summary>
        protected override bool ShouldSerializeProperty(DependencyProperty dp) {
            if ((dp == InkCanvas.BackgroundProperty)
                || (dp == FrameworkElement.ContextMenuProperty)
                || (dp == InkCanvas.EditingModeProperty)
                || (dp == FrameworkElement.LayoutTransformProperty)
                || (dp == AllowDropProperty)
                || (dp == FocusableProperty)
                || (dp == FrameworkElement.VerticalAlignmentProperty)
                || (dp == FrameworkElement.HorizontalAlignmentProperty)
                || (dp == FrameworkElement.CursorProperty)
                || (dp == InkCanvas.LeftProperty)
                || (dp == InkCanvas.TopProperty)
                || (dp == KeyboardNavigation.DirectionalNavigationProperty)
                || (dp == FrameworkElement.FocusVisualStyleProperty)) {
                return false;
            }

            return base.ShouldSerializeProperty(dp);
        }

        /// <summary>
        /// Current rendered height; it is zero before the first layout pass.
        /// </summary>
        [XmlIgnore, DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public double TrueHeight {
            get { return this.ActualHeight; }
        }

        /// <summary>
        /// Gets the page designer's command stack
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden), XmlIgnore]
        public CommandStack CmdStack {
            // Null until OnInitialized has run.
            get { return _cmdStack; }
        }

        /// <summary>
        /// Gets/sets the properties of the screen designer
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        public ControlConfigurationProperties ConfigurationProperties {
            // The getter creates default properties on first read.
            get {
                if (_configurationProperties == null) {
                    _configurationProperties = new PageDesignerConfigurationProperties();
                }
                return _configurationProperties;
            }
            set {
                // The setter ignores null and any type other than
                // PageDesignerConfigurationProperties, so the previous value stays.
                if (value != null && value is PageDesignerConfigurationProperties) {
                    _configurationProperties = (PageDesignerConfigurationProperties)value;
                }
            }
        }

        /// <summary>
        /// Subscribes to the shared context for design-mode changes; Dispose removes that
        /// subscription again.
        /// </summary>
        protected override void OnInitialized(EventArgs e) {
            // Listen for changes at design mode
            BoardContext.Current.PropertyChanged += CoordinatesDesignerDesignModePropertyChanged;

            // Background follows ConfigurationProperties.Background through a converter, one way,
            // so later edits to the configuration repaint the canvas.
            Binding backgroundBinding = new Binding {
                Source = this,
                Path = new PropertyPath("ConfigurationProperties.Background"),
                Converter = new DesignerBackgroundConverter(),
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };
            SetBinding(BackgroundProperty, backgroundBinding);

            // Editing mode is derived from IsDesignMode through a converter.
            // CoordinatesPageDesigner_EditingModeChanged throws if this yields Select outside
            // design mode.
            Binding editingModeBinding = new Binding {
                Source = BoardContext.Current,
                Path = new PropertyPath("IsDesignMode"),
                Converter = new DesignModeConverter()
            };
            SetBinding(EditingModeProperty, editingModeBinding);

            HorizontalAlignment = HorizontalAlignment.Stretch;
            VerticalAlignment = VerticalAlignment.Stretch;

            base.OnInitialized(e);

            // Existing bindings are cleared first, so only the six commands below are routed to
            // this designer's stack and clipboard handlers.
            CommandBindings.Clear();
            CommandBindings.Add(
                new CommandBinding(
                    ApplicationCommands.Undo,
                    UndoExecuted,
                    UndoCanExecute));
            CommandBindings.Add(
                new CommandBinding(
                    ApplicationCommands.Redo,
                    RedoExecuted,
                    RedoCanExecute));

            CommandBindings.Add(
                new CommandBinding(
                    ApplicationCommands.Delete,
                    DeleteExecuted,
                    DeleteCanExecute));

            CommandBindings.Add(
                new CommandBinding(
                    ApplicationCommands.Paste,
                    PasteExecuted,
                    PasteCanExecute));

            CommandBindings.Add(
                new CommandBinding(
                    ApplicationCommands.Copy,
                    CopyExecuted,
                    CopyCanExecute));

            CommandBindings.Add(
                new CommandBinding(
                    ApplicationCommands.Cut,
                    CutExecuted,
                    CutCanExecute));

            // Add drop support
            AllowDrop = true;
            // AllowDrop must be true for OnDrop to receive drag data.
            Drop += OnDrop;

            // Only XAML is accepted for ink canvas paste;
            // CoordinatesDesignerDesignModePropertyChanged empties this list outside design mode.
            AddPreferredPasteFormats();

            // The stack must exist before the selection handlers below are attached, since
            // MyInkCanvas_SelectionMovingOrResizing enqueues on it.
            _cmdStack = new CommandStack(this);
            // Add the events handlers for the selection modification
            SelectionMoving += MyInkCanvas_SelectionMovingOrResizing;
            // Moving and resizing share one handler, which clamps the rectangle and records an
            // undo item.
            SelectionResizing += MyInkCanvas_SelectionMovingOrResizing;
            // Selection changes drive the Ctrl merge, guide-line removal and command re-query.
            SelectionChanged += CoordinatesPageDesigner_SelectionChanged;
            EditingModeChanged += CoordinatesPageDesigner_EditingModeChanged;

            //Build the events for the Alignment Lines
            SelectionResized += CoordinatesPageDesigner_SelectionResized;

            // Escape clears selection inside nested containers through UnselectAll.
            PreviewKeyDown += CoordinatesPageDesigner_PreviewKeyDown;

            PreviewMouseDown += CoordinatesPageDesigner_MouseDown;
            MouseMove += CoordinatesPageDesigner_MouseMove;
            MouseLeftButtonUp += CoordinatesPageDesigner_MouseLeftButtonUp;

            // Registered with handledEventsToo set, so the double-click timer also sees presses
            // the ink canvas selection logic has already handled.
            AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(ScreenObject_MouseDoubleClick), true);
            // Children already present when the designer is initialized, for instance from loaded
            // XAML, get their context menu items here; later additions get them when added.
            AddContextMenuItemsOnChildren();
        }

        /// <summary>
        /// On Esc key Unselect all
        /// </summary>
        private void CoordinatesPageDesigner_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            // Only Escape is acted on; the key is not marked handled, so the ink canvas still
            // receives it.
            if (e.Key == System.Windows.Input.Key.Escape) {
                UnselectAll();
            }
        }

        /// <summary>
        /// UnSelect all the selected controls in the layout.
        /// </summary>
        public void UnselectAll() {
            // Selection is cleared inside every coordinates container that GetAllContainers finds
            // among the children.
            List<Controls.BoardCoordinatesContainerControl> Containers = Utils.GetAllContainers(Children).OfType<Controls.BoardCoordinatesContainerControl>().ToList();
            foreach (var container in Containers) {
                container.UnselectAll();
            }
        }

        /// <summary>
        /// Value and selector controls are always allowed. Other layout, pager or trellis controls
        /// are refused, and any remaining element is allowed. Example: a pager that is not a value
        /// control returns false.
        /// </summary>
        private static bool CanElementBeAddedToScreen(FrameworkElement element) {
            return element is BoardValueControl || element is SelectorControl ||
                !(element is IBoardToolboxControlWithLayout || element is IPagerControl || element is IBoardTrellisControl);
        }

        /// <summary>
        /// Adds the context menu items on each of the controls present in the layout.
        /// </summary>
        void AddContextMenuItemsOnChildren() {
            // Each direct child is cast to FrameworkElement, and only toolbox controls get context
            // menu items.
            foreach (FrameworkElement fe in Children) {
                if (fe is BoardToolboxControl) {
                    AddContextMenuItems(fe);
                }
            }
        }

        /// <summary>
        /// Select editing mode is valid only in design mode; reaching it in client mode raises a
        /// client exception with the page-dropped type.
        /// </summary>
        private void CoordinatesPageDesigner_EditingModeChanged(object sender, RoutedEventArgs e) {
            //In client mode the coordinate designer editing mode should not be "Select" (Task 151)
            if (EditingMode == InkCanvasEditingMode.Select && !BoardContext.Current.IsDesignMode) {
                throw new BoardClientException(Localize.Me("Problem in the designer"), ExceptionTypeEnum.PageDropped);
            }
        }

        /// <summary>
        /// Handlers are detached from the same events OnInitialized attached them to. RemoveHandler
        /// takes a new delegate, which matches the stored one because delegates compare equal on
        /// target and method.
        /// </summary>
        public override void Dispose() {
            BoardContext.Current.PropertyChanged -= (CoordinatesDesignerDesignModePropertyChanged);
            BindingOperations.ClearAllBindings(this);

            Drop -= OnDrop;
            SelectionMoving -= MyInkCanvas_SelectionMovingOrResizing;
            SelectionResizing -= MyInkCanvas_SelectionMovingOrResizing;
            SelectionChanged -= CoordinatesPageDesigner_SelectionChanged;
            EditingModeChanged -= CoordinatesPageDesigner_EditingModeChanged;
            SelectionResized -= CoordinatesPageDesigner_SelectionResized;
            PreviewMouseDown -= CoordinatesPageDesigner_MouseDown;
            MouseMove -= CoordinatesPageDesigner_MouseMove;
            MouseLeftButtonUp -= CoordinatesPageDesigner_MouseLeftButtonUp;
            // After this line, children and the template canvases are disposed, command bindings
            // are cleared and the owner screen link is released.
            RemoveHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(ScreenObject_MouseDoubleClick));

            // The layout children need to be disposed before disposing the screen.
            // Having this here in the page designer's dispose gets the layouts disposed
            // before we get to the Screen's dispose.
            BoardDesignersUtilities.DisposeChildren(Children);

            // Command bindings are cleared after the children are disposed.
            CommandBindings.Clear();

            // The owner screen's link back to this designer is cleared as well, so neither object
            // keeps the other reachable.
            if (m_ownerScreen != null) {
                m_ownerScreen.PageDesigner = null;
                m_ownerScreen = null;
            }
            // Each side canvas has its children disposed and the field is dropped; the canvases
            // themselves belong to the parent panel and stay there.
            if (m_backgroundCanvas != null) {
                BoardDesignersUtilities.DisposeChildren(m_backgroundCanvas.Children);
                m_backgroundCanvas = null;
            }
            if (m_rulerCanvas != null) {
                BoardDesignersUtilities.DisposeChildren(m_rulerCanvas.Children);
                m_rulerCanvas = null;
            }
            if (m_templateCanvas != null) {
                BoardDesignersUtilities.DisposeChildren(m_templateCanvas.Children);
                m_templateCanvas = null;
            }
            if (m_clickableTemplateCanvas != null) {
                BoardDesignersUtilities.DisposeChildren(m_clickableTemplateCanvas.Children);
                m_clickableTemplateCanvas = null;
            }
        }

        /// <summary>
        /// Handles only IsDesignMode changes, and not at all when the context runs as a proxy
        /// service.
        /// </summary>
        private void CoordinatesDesignerDesignModePropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "IsDesignMode") {
                if (BoardContext.Current.IsProxyService) { return; }
                Boolean newMode = BoardContext.Current.IsDesignMode;
                //If we change the mode before the page has been arranged, then the 
                //screen will be completely gone.
                if (newMode) {
                    // Entering design mode on a designer that has not been arranged forces a
                    // measure and arrange first.
                    if (!IsArrangeValid) {
                        ArrangeScreen();
                    }
                    // The paste formats follow the mode: XAML in design mode, an empty list
                    // otherwise, so the ink canvas paste accepts nothing in client mode.
                    AddPreferredPasteFormats();
                } else {
                    PreferredPasteFormats = new List<InkCanvasClipboardFormat>();
                }

                // Template canvases are looked up on load and may still be null; both, then every
                // nested child of the designer, receive the new mode.
                if (m_templateCanvas != null) {
                    NotifyDesignModeChangedToChildren(m_templateCanvas.Children, newMode);
                }

                if (m_clickableTemplateCanvas != null) {
                    NotifyDesignModeChangedToChildren(m_clickableTemplateCanvas.Children, newMode);
                }
                NotifyDesignModeChangedToChildren(AllChildren, newMode);
            }
        }

        /// <summary>
        /// Measures and arranges at the current actual size, then flushes layout. Arrange validity
        /// is what GetInkCanvasFeedbackAdorner and the design-mode switch check.
        /// </summary>
        public void ArrangeScreen() {
            Measure(new Size(ActualWidth, ActualHeight));
            Arrange(new Rect(0, 0, ActualWidth, ActualHeight));
            UpdateLayout();
        }

        /// <summary>
        /// Non-toolbox children are skipped by the type filter.
        /// </summary>
        private void NotifyDesignModeChangedToChildren(IList c, Boolean isDesignMode) {
            foreach (BoardToolboxControl control in c.OfType<BoardToolboxControl>()) {
                control.DesignModeChanged(isDesignMode);
            }
        }

        /// <summary>
        /// Copy, Cut and Paste are enabled only in design mode; Paste also needs XAML on the
        /// clipboard.
        /// </summary>
        private static void CopyCanExecute(object sender, CanExecuteRoutedEventArgs args) {
            args.CanExecute = BoardContext.Current.IsDesignMode;
        }

        private static void CutCanExecute(object sender, CanExecuteRoutedEventArgs args) {
            args.CanExecute = BoardContext.Current.IsDesignMode;
        }

        private static void PasteCanExecute(object sender, CanExecuteRoutedEventArgs args) {
            args.CanExecute = BoardContext.Current.IsDesignMode && Clipboard.ContainsData(DataFormats.Xaml);
        }

        /// <summary>
        /// Cut copies the selection exactly like CopyExecuted, then deletes it through
        /// DeleteExecuted, so the removal lands on the undo stack.
        /// </summary>
        public void CutExecuted(object target, ExecutedRoutedEventArgs e) {
            var objectsToCopy = new ArrayList(SelectedControls);
            // The source screen is recorded from the target designer's owner screen.
            // AddControlsCollectionToDesigner compares it at paste time to decide whether pasted
            // controls move to the mouse.
            CopyFromScreen = ((IBoardPageDesigner)target).OwnerScreen.Guid;
            BoardClientUtils.SaveInClipboard(objectsToCopy);
            DeleteExecuted(target, e);
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// The selection is copied into a new list before saving, so later selection changes do not
        /// alter what was saved.
        /// </summary>
        public void CopyExecuted(object target, ExecutedRoutedEventArgs e) {
            var objectsToCopy = new ArrayList(SelectedControls);
            //Saves the current screen guid, to which the layout was copied
            CopyFromScreen = ((IBoardPageDesigner)target).OwnerScreen.Guid;
            BoardClientUtils.SaveInClipboard(objectsToCopy);
            CommandManager.InvalidateRequerySuggested(); // 4.06 to update p&k
        }

        /// <summary>
        /// Clipboard content other than an ArrayList is ignored, but the event is still marked
        /// handled.
        /// </summary>
        public void PasteExecuted(object target, ExecutedRoutedEventArgs e) {
            var objectsToPaste = BoardClientUtils.GetFromClipboard();

            if (objectsToPaste == null) {
                return;
            }

            if (objectsToPaste is ArrayList) {
                var list = (ArrayList)objectsToPaste;
                AddControlsCollectionToDesigner(target, list);
            }
            e.Handled = true;
        }

        /// <summary>
        /// The content list is emptied as it is processed. Pasted controls are laid out diagonally
        /// from the mouse position. Example: mouse at (100, 80) gives left 100 top 80 for the first
        /// control and 150, 130 for the second when positions are managed.
        /// </summary>
        private void AddControlsCollectionToDesigner(object target, IList clipboardcontent) {
            var loc = Mouse.GetPosition(this);

            // Each pass takes and removes the first entry, so the loop ends when the list is
            // empty.
            while (clipboardcontent.Count > 0) {
                var control = clipboardcontent[0] as FrameworkElement;
                var bc = control as BoardBaseControl;
                if (bc != null) {
                    // The pasted copy's ID is cleared, so it does not keep the identifier of the
                    // control it was copied from.
                    bc.ID = default(Guid);
                }
                clipboardcontent.Remove(control);
                // Process 5907. Verify screen and layout synchronization before adding the layout
                bool RetVal = true;
                var layoutWithBoardObjectContainer = control as BoardToolboxControlWithLayout;
                // On a synchronized screen, a layout control from another database triggers a
                // question. Yes turns synchronization off; No skips this control without moving
                // the paste offset.
                if (layoutWithBoardObjectContainer != null && OwnerScreen.IsSynchronized && layoutWithBoardObjectContainer.Layout != null && (layoutWithBoardObjectContainer.Layout.CoreLayout.DatabaseName != OwnerScreen.DefaultDatabase)) {
                    if (BoardMessageBox.Show("The control's layout database you are pasting is different from the one of the screen. If you continue the screen will be set as 'Multi Database', do you want to continue?", "Question", MessageBoxButton.YesNo) == MessageBoxResult.Yes) {
                        OwnerScreen.IsSynchronized = false;
                    } else {
                        RetVal = false;
                    }
                }

                // Check if it's gettng paste into TileViewContainer
                BoardBaseContainerControl.SwitchToTunerIfNecessary(this, ref control, null, Children);

                // OnPaste runs before insertion, so the pasted control can reset fields it must
                // not share with the copied one.
                if (RetVal) {
                    var toolboxControl = control as BoardToolboxControl;
                    if (toolboxControl != null) {
                        //If the element pasted is different from the copied one
                        //it is necessary to re-define some fields belonging to the object
                        toolboxControl.OnPaste();
                    }

                    // Positions are set from the mouse only when the paste goes back into the
                    // screen it was copied from. Pasting into another screen keeps the copied
                    // coordinates.
                    AddUIElementToDesigner(control, loc.Y, loc.X, (CopyFromScreen == ((IBoardPageDesigner)target).OwnerScreen.Guid));
                    loc.X += 50;
                    loc.Y += 50;
                }
            }
        }

        /// <summary>
        /// Runs once: the handler detaches itself before looking up the template canvases.
        /// </summary>
        void CoordinatesPageDesigner_Loaded(object sender, RoutedEventArgs e) {
            Loaded -= CoordinatesPageDesigner_Loaded;
            ManageScreenTamplate();
        }

        /// <summary>
        /// Expects the parent to be a Panel that holds canvases with these names; fields already
        /// found are kept.
        /// </summary>
        private void ManageScreenTamplate() {
            var parent = (Panel)Parent;
            if (m_rulerCanvas == null) { m_rulerCanvas = (Canvas)parent.FindControl("rulerCanvas"); }
            if (m_backgroundCanvas == null) { m_backgroundCanvas = (Canvas)parent.FindControl("backgroundCanvas"); }
            if (m_clickableTemplateCanvas == null) { m_clickableTemplateCanvas = (Canvas)parent.FindControl("clickableTemplateCanvas"); }
            // The screen template is applied only when the template canvas is found for the first
            // time.
            if (m_templateCanvas == null) {
                m_templateCanvas = (Canvas)parent.FindControl("templateCanvas");
                ApplyScreenTemplate();
            }
        }

        /// <summary>
        /// Gets all the screen template's controls
        /// </summary>
        [XmlIgnore, DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public List<IBoardToolboxControl> ScreenTemplateControls {
            // When neither template canvas has been found yet, a lookup is run first; the result
            // lists nested toolbox controls of the clickable canvas, then of the non-clickable
            // one.
            get {
                var res = new List<IBoardToolboxControl>();

                if (m_clickableTemplateCanvas == null && m_templateCanvas == null) {
                    //The template canvases are not available yet: look them up
                    ManageScreenTamplate();
                }

                if (m_clickableTemplateCanvas != null) {
                    res.AddRange(Utils.GetAllChildren(m_clickableTemplateCanvas.Children).OfType<IBoardToolboxControl>());
                }

                if (m_templateCanvas != null) {
                    res.AddRange(Utils.GetAllChildren(m_templateCanvas.Children).OfType<IBoardToolboxControl>());
                }

                return res;
            }
        }

        /// <summary>
        /// Rebuilds the template canvases from the owner screen's template. Current children are
        /// disposed first, and a Normal screen with a template set gets a fresh copy of the
        /// template's controls.
        /// </summary>
        public void ApplyScreenTemplate() {
            //Check if the templatecanvas is available.
            if (m_templateCanvas != null) {
                //Dispose Child before clearing
                BoardDesignersUtilities.DisposeChildren(m_templateCanvas.Children);
                BoardDesignersUtilities.DisposeChildren(m_clickableTemplateCanvas.Children);

                // Only Normal screens with a template guid take part; otherwise the canvases keep
                // only the disposal done above.
                if (OwnerScreen.ScreenType == ScreenType.Normal && OwnerScreen.ScreenTemplate != Guid.Empty) {
                    // Open-state is read before the template is loaded, so the removal further
                    // down affects only a template that was not open before.
                    Boolean isOpenTemplate = BoardContext.Current.CurrentCapsule.Templates.ContainsKey(OwnerScreen.ScreenTemplate);
                    Screen template = CapsuleManager.GetScreen(BoardContext.Current.CurrentCapsule, OwnerScreen.ScreenTemplate, ScreenType.Template);
                    // A missing template clears both canvases and the background.
                    if (template != null) {
                        // The template is cloned, so moving controls out below never changes the
                        // loaded template.
                        var clone = (Screen)template.XamlClone();
                        // With no strategy of its own, the screen rescales the clone unless the
                        // template uses Resize. With a stored ratio, it rescales only when the
                        // primary screen size differs from the template's resolution.
                        if (OwnerScreen.AspectRatioStrategy == AdjustRatioStrategy.None) {
                            if (template.AspectRatioStrategy != AdjustRatioStrategy.Resize) {
                                if (OwnerScreen.ScreenRatioApplied != null) {
                                    if (SystemParameters.PrimaryScreenWidth != template.ScreenResolution.Width
                                        || SystemParameters.PrimaryScreenHeight != template.ScreenResolution.Height) {
                                        // A stored ratio is used directly only when neither its
                                        // width nor its height equals 1; otherwise a plain ratio
                                        // adjustment is done.
                                        if (OwnerScreen.ScreenRatioApplied.Value.Height != 1 &&
                                            OwnerScreen.ScreenRatioApplied.Value.Width != 1) {
                                            BoardClientUtils.AdjustRatioUsingRatio(clone,
                                                 OwnerScreen.ScreenRatioApplied.Value, AdjustRatioStrategy.None);
                                        } else {
                                            BoardClientUtils.AdjustRatio(clone, AdjustRatioStrategy.None);
                                        }
                                    }
                                } else {
                                    BoardClientUtils.AdjustRatio(clone, AdjustRatioStrategy.None);
                                }
                            }

                        } else {
                            // A screen with its own strategy applies that strategy to the clone.
                            BoardClientUtils.AdjustRatio(clone, OwnerScreen.AspectRatioStrategy);
                        }

                        // The template's background is copied only when set, so an unset one
                        // leaves the current background.
                        if (((IBoardConfigurableControl)(clone.PageDesigner))
                            .ConfigurationProperties.Background != null) {
                            m_backgroundCanvas.Background = ((IBoardConfigurableControl)(clone.PageDesigner))
                                                                .ConfigurationProperties.Background;
                        }

                        // Every nested control of the clone is given this screen's guid, and its
                        // context menu is cleared so it builds a fresh one for this screen.
                        foreach (UIElement o in clone.PageDesigner.AllChildren) {
                            if (o != null) {
                                ((IBoardToolboxControl)o).OwnerScreen = OwnerScreen.Guid;
                                // clear the context menu so the control will generate a new one
                                if (o is FrameworkElement) {
                                    (o as FrameworkElement).ContextMenu = null;
                                }
                            }
                        }

                        // Controls are taken from the clone one by one and removed before being
                        // added elsewhere, because a WPF element can have only one parent.
                        while (clone.PageDesigner.Children.Count != 0) {
                            var tmpControl = (UIElement)clone.PageDesigner.Children[0];
                            clone.PageDesigner.Children.RemoveAt(0);
                            // Sets the CanvasProperties to InkCanvasProperties
                            tmpControl.SetValue(Canvas.TopProperty, tmpControl.GetValue(InkCanvas.TopProperty));
                            // The target canvases are plain Canvas panels, so the ink canvas Top
                            // and Left are copied into the Canvas attached properties to keep the
                            // layout.
                            tmpControl.SetValue(Canvas.LeftProperty, tmpControl.GetValue(InkCanvas.LeftProperty));

                            if (tmpControl is IBoardBaseContainerControl) {
                                ((IBoardToolboxControl)tmpControl).OwnerScreen = OwnerScreen.Guid;
                                // clear the context menu so the control will generate a new one
                                (tmpControl as FrameworkElement).ContextMenu = null;
                            }

                            // Controls without a layout go to the clickable canvas. Layout
                            // controls go only if allowed on a screen, and labels whose action is
                            // none go to the non-clickable canvas.
                            if (!(tmpControl is IBoardToolboxControlWithLayout)) {
                                m_clickableTemplateCanvas.Children.Add(tmpControl);
                            } else {
                                if (CanElementBeAddedToScreen((FrameworkElement)tmpControl)) {
                                    var canvasToAdd = m_clickableTemplateCanvas;

                                    //When the label action is none the Label should be only positioned in the non-clickable template
                                    if (tmpControl is LabelControl) {
                                        var label = (LabelControl)tmpControl;
                                        if (label.LabelConfigurationProperties.IsActionNone) {
                                            canvasToAdd = m_templateCanvas;
                                        }
                                    }
                                    canvasToAdd.Children.Add(tmpControl);
                                }
                            }

                        }

                        // A template that was not open before is removed again from the capsule's
                        // opened list, then the emptied clone is disposed.
                        if (!isOpenTemplate) { // remove the template from the open template list
                            BoardContext.Current.CurrentCapsule.RemoveTemplateFromOpenedTemplates(template);
                        }
                        clone.Dispose();
                    } else {
                        BoardDesignersUtilities.DisposeChildren(m_templateCanvas.Children);
                        BoardDesignersUtilities.DisposeChildren(m_clickableTemplateCanvas.Children);
                        m_backgroundCanvas.Background = null;
                    }
                }
            }
        }

        /// <summary>
        /// With Ctrl held, the selection saved on mouse down is added to the new one. The field is
        /// cleared before Select, whose own selection change must not merge again.
        /// </summary>
        private void CoordinatesPageDesigner_SelectionChanged(object sender, EventArgs e) {
            // manage CTRL+Selection
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) {
                if (m_previousSelectedElements != null) {
                    var sortedElements = new List<UIElement>(m_previousSelectedElements);
                    sortedElements.AddRange(GetSelectedElements());
                    m_previousSelectedElements = null;
                    Select(sortedElements);
                }
            }

            // Removing the alignment lines 
            if (m_rulerCanvas != null) { m_rulerCanvas.Children.Clear(); }
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Parses the XAML with DTD processing prohibited. Template screens accept only elements
        /// allowed by CanElementBeAddedToScreen, and a refused or unparsed element is disposed when
        /// disposable.
        /// </summary>
        public void AddObject(DataObject data) {
            if (data.GetDataPresent(DataFormats.Xaml)) {
                var content = (string)data.GetData(DataFormats.Xaml);
                if (!string.IsNullOrEmpty(content)) {
                    var element = XamlReader.Load(new XmlTextReader(new StringReader(content)) { DtdProcessing = DtdProcessing.Prohibit }) as FrameworkElement;
                    if (element != null) {
                        // SwitchToTunerIfNecessary may replace the element through its ref
                        // parameter, so the value added afterwards can differ from the parsed one.
                        if ((OwnerScreen.ScreenType == ScreenType.Template && CanElementBeAddedToScreen(element)) || OwnerScreen.ScreenType == ScreenType.Normal) {
                            BoardBaseContainerControl.SwitchToTunerIfNecessary(this, ref element, null, Children);
                            AddUIElementToDesigner(element);
                            return;
                        }
                    }
                    if (element is IDisposable) {
                        ((IDisposable)element).Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Added objects land at left 50, top 50.
        /// </summary>
        private void AddUIElementToDesigner(FrameworkElement element) {
            AddUIElementToDesigner(element, 50, 50, true);
        }

        /// <summary>
        /// Note the argument order: top before left. With positions managed, Left and Top are set.
        /// An unset width or height becomes 300 or 200, then the element is added, announced and
        /// queued as an undo item holding only this element.
        /// </summary>
        private void AddUIElementToDesigner(FrameworkElement element, double top, double left, Boolean managePositions) {

            var bc = element as BoardBaseControl;
            if (bc != null) { bc.OwnerScreen = OwnerScreen.Guid; }

            AddContextMenuItems(element);

            if (managePositions) {
                SetLeft(element, left);    // it should be 'X'
                SetTop(element, top);         // it should be 'Y'
            }

            if (double.IsNaN(element.Width)) {
                element.Width = 300;
            }

            if (double.IsNaN(element.Height)) {
                element.Height = 200;
            }

            Children.Add(element);
            var collection = new Collection<UIElement>();
            collection.Add(element);

            if (ObjectInserted != null) {
                ObjectInserted(this, element);
            }

            // The command item gets the added collection and no removed list, so Undo on the stack
            // can take the insertion back.
            var ci = new StrokesAddedOrRemovedCI(_cmdStack, collection, null);
            _cmdStack.Enqueue(ci);

            CommandManager.InvalidateRequerySuggested(); // 4.06 to update p&k
        }

        #region Drop functions
        /// <summary>
        /// XAML drops are accepted only with a Move or Copy effect. Report item drops are accepted
        /// only in design mode and only for entity members.
        /// </summary>
        public void OnDrop(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.Xaml)) {
                if (e.Effects == DragDropEffects.Move || e.Effects == DragDropEffects.Copy) {
                    var content = (string)e.Data.GetData(DataFormats.Xaml);
                    if (!string.IsNullOrEmpty(content)) {
                        var element = XamlReader.Load(new XmlTextReader(new StringReader(content)) { DtdProcessing = DtdProcessing.Prohibit }) as FrameworkElement;
                        if (element != null) {
                            ManageDropperObject(e, sender, element);
                        }
                    }
                }
            } else if (e.Data.GetDataPresent(typeof(ReportConfiguratorDDContainer)) && BoardContext.Current.IsDesignMode) {
                // The member's selection and layout come from the server interface; members from a
                // database other than the screen's default are ignored.
                ReportConfiguratorItem item = (e.Data.GetData(typeof(ReportConfiguratorDDContainer)) as ReportConfiguratorDDContainer).Data;
                if (item is EntityMemberReportConfiguratorItem) {
                    var ri = (EntityMemberReportConfiguratorItem)item;
                    UserSelection sel = BoardServerInterface.BoardServerInterface.CrawlerGetSelect(ri.DbName, ri.EntityIdx, ri.MemberIdx);
                    CoreLayout layout = BoardServerInterface.BoardServerInterface.CrawlerGetLayout(ri.DbName, ri.EntityIdx);
                    if (layout.DatabaseName != OwnerScreen.DefaultDatabase) {
                        return; // ignore the drop in the Screen of a parameter belonging to another database.
                    }
                    var userDataSet = DXDataViewControl.Create(layout, sel, OwnerScreen.Guid);
                    // The new data view goes through the common drop path, then the refresh screen
                    // command runs against this designer.
                    ManageDropperObject(e, sender, userDataSet);
                    ((RoutedCommand)WorkspaceCommands.RefreshScreen).Execute(null, this);
                }
            }
        }

        /// <summary>
        /// Template screens refuse elements CanElementBeAddedToScreen rejects, show a message and
        /// dispose the element. Accepted ones are placed at the drop point, added to the sender,
        /// announced and queued for undo.
        /// </summary>
        private void ManageDropperObject(DragEventArgs e, object sender, FrameworkElement element) {
            // Check if it's possible to add the object to the screen
            if (OwnerScreen.ScreenType == ScreenType.Template && !CanElementBeAddedToScreen(element)) {
                ServiceLocator.MessageBoxService.Show("This component cannot be used in a Mask.");
                if (element is IDisposable) {
                    ((IDisposable)element).Dispose();
                }
                return;
            }
            // Check if it's gettng paste into TileViewContainer
            BoardBaseContainerControl.SwitchToTunerIfNecessary(this, ref element, null, Children);

            // Fix to put the guid of the container to paste
            var bc = element as BoardBaseControl;
            // The owner screen guid is set after SwitchToTunerIfNecessary, so a replacement
            // element also receives it.
            if (bc != null) {
                bc.OwnerScreen = OwnerScreen.Guid;
            }

            // The drop point is read relative to this designer and becomes the element's Left and
            // Top.
            var position = e.GetPosition(this);
            SetLeft(element, position.X);
            SetTop(element, position.Y);

            AddContextMenuItems(element);
            ((CoordinatesPageDesigner)sender).Children.Add(element);
            var collection = new Collection<UIElement>();
            collection.Add(element);

            // Fix to be able to undo the drop
            BoardInkCanvas.CoercePosition(element, position.X, 0, position.Y, 0);

            if (ObjectInserted != null) {
                ObjectInserted(this, element);
            }

            // The drop is recorded like any insertion, so Undo removes the dropped control.
            CommandItem ci = new StrokesAddedOrRemovedCI(_cmdStack, collection, null);
            _cmdStack.Enqueue(ci);

            CommandManager.InvalidateRequerySuggested(); // 4.06 to update p&k

            // Toolbox controls dropped into a mobile capsule get mobile defaults through a
            // visitor.
            var ctrl2 = element as BoardToolboxControl;
            //It verifies if the capsule is mobile. 
            if (ctrl2 != null && BoardContext.Current.CurrentCapsule != null &&  BoardContext.Current.CurrentCapsule.IsMobile) {
                ctrl2.Accept(new iOSMobileDefaultsVisitor());
            }

            // Layout controls, except clickable ones, start in layout editing mode right after the
            // drop.
            var layControl = element as BoardToolboxControlWithLayout;
            if (layControl != null && !(element is BoardClickableControl)) {
                // Put always the layout in editing mode
                layControl.IsEditingLayout = true;
            }

        }

        /// <summary>
        /// Only toolbox controls carry context menu items; other elements are left as they are.
        /// </summary>
        private static void AddContextMenuItems(FrameworkElement element) {
            var cont = element as BoardToolboxControl;
            if (cont != null) {
                cont.AddContextMenuItems();
            }
        }

        /// <summary>
        /// The first press stores the time. A second press within the system double-click time
        /// raises ObjectDoubleClicked. Example: with a 500 ms setting, presses 300 ms apart fire;
        /// presses 700 ms apart only restart the timer.
        /// </summary>
        private void ScreenObject_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            // The timer starts at its default value, so the first press ever always falls into the
            // branch that stores the time.
            if ((DateTime.Now - m_currentTimer).TotalMilliseconds <= System.Windows.Forms.SystemInformation.DoubleClickTime) {
                if (ObjectDoubleClicked != null) {
                    ObjectDoubleClicked(this, new EventArgs());
                }
            } else {
                m_currentTimer = DateTime.Now;
            }
        }

        #endregion

        /// <summary>
        /// A new list is assigned each time rather than adding to the existing one, so repeated
        /// calls do not duplicate XAML.
        /// </summary>
        private void AddPreferredPasteFormats() {
            PreferredPasteFormats = new List<InkCanvasClipboardFormat> { InkCanvasClipboardFormat.Xaml };
        }

        #region IBoardPageDesigner Members

        /// <summary>
        /// Nested children are collected for printing by the shared utility.
        /// </summary>
        public List<UIElement> AllChildrenForPrinting {
            get {
                return Utils.GetAllChildrenForPrinting(base.Children);
            }
        }

        public List<UIElement> AllChildren {
            get { return Utils.GetAllChildren(base.Children); }
        }

        /// <summary>
        /// Hides the inherited property as IList and marks it Content, so serialization writes the
        /// child controls.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        public new IList Children {
            get { return base.Children; }
        }

        /// <summary>
        /// Undo and Redo are enabled according to the stack and delegate to it.
        /// </summary>
        public void UndoCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = _cmdStack.CanUndo;
        }

        public void UndoExecuted(object target, ExecutedRoutedEventArgs e) {
            _cmdStack.Undo();
        }

        public void RedoCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = _cmdStack.CanRedo;
        }

        public void RedoExecuted(object target, ExecutedRoutedEventArgs e) {
            _cmdStack.Redo();
        }

        /// <summary>
        /// Occurs when all the layouts were drawn.
        /// </summary>
        public event EventHandler DesignerRendered;

        /// <summary>
        /// Fired when the last layout was marked as drawn.
        /// </summary>
        protected void OnDesignerRendered() {
            //to notify that the screen was compiled/rendered.
            Messenger.Default.Send<ScreenCompileMessage>(new ScreenCompileMessage());
            // Any listeners receive the compile message before the event is raised.
            if (DesignerRendered != null) {
                DesignerRendered(this, new EventArgs());
            }
        }

        /// <summary>
        /// Sets all layout as already rendered.
        /// </summary>
        public void MarkAllLayoutsAsRendered(String dbName) {
            // A null database name is passed when none is given.
            BoardDesignersUtilities.MarkAllLayoutsCore(true, dbName, this);
        }

        /// <summary>
        /// Sets all layout as already rendered
        /// </summary>
        public void MarkAllLayoutsAsRendered() {
            BoardDesignersUtilities.MarkAllLayoutsCore(true, null, this);
        }

        /// <summary>
        /// Sets all layout as not rendered.
        /// </summary>
        public void MarkAllLayoutsAsNotRendered(String dbName) {
            BoardDesignersUtilities.MarkAllLayoutsCore(false, dbName, this);
        }

        public void MarkAllLayoutsAsNotRendered() {
            BoardDesignersUtilities.MarkAllLayoutsCore(false, null, this);
        }

        /// <summary>
        /// Layout controls still awaiting render; rebuilt by each call to
        /// InitializeChildrenForDesignerRenderedNotification.
        /// </summary>
        private List<IBoardToolboxControlWithLayout> m_Controls;

        /// <summary>
        /// Controls that are not rendered, not blocked and can execute are subscribed and tracked.
        /// DesignerRendered fires when the last one reports, or at once when none qualify.
        /// </summary>
        public void InitializeChildrenForDesignerRenderedNotification() {
            m_Controls = new List<IBoardToolboxControlWithLayout>();
            // The list is locked while being filled, since control_BoardLayoutRendered also locks
            // it while removing entries.
            lock (m_Controls) {
                foreach (BoardToolboxControlWithLayout ctrl in AllChildren.OfType<BoardToolboxControlWithLayout>()) {
                    if ((!(ctrl.IsLayoutRendered || ctrl.HasLayoutExecutionBeenBlocked)) && ctrl.CanExecute()) {
                        ctrl.BoardLayoutRenderedOrFailed += control_BoardLayoutRendered;
                        m_Controls.Add(ctrl);
                    }
                }
            }

            // nothing to draw? fire the notification.
            if (m_Controls.Count == 0) {
                OnDesignerRendered();
            }
        }

        /// <summary>
        /// Both events are unsubscribed, whichever one called; the removal that empties the list
        /// fires DesignerRendered.
        /// </summary>
        private void control_BoardLayoutRendered(IBoardToolboxControlWithLayout control) {
            lock (m_Controls) {
                control.BoardLayoutRendered -= control_BoardLayoutRendered;
                control.BoardLayoutRenderedOrFailed -= control_BoardLayoutRendered;
                m_Controls.Remove(control);
                if (m_Controls.Count == 0) {
                    OnDesignerRendered();
                }
            }
        }

        /// <summary>
        /// Delete is enabled while anything is selected.
        /// </summary>
        public void DeleteCanExecute(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = CanDelete();
        }

        /// <summary>
        /// The selection is copied before deleting, since removing children changes it. One removal
        /// item covering all of them is queued only when the copy is not empty.
        /// </summary>
        public void DeleteExecuted(object target, ExecutedRoutedEventArgs e) {
            var undoList = new Collection<UIElement>();
            foreach (UIElement o in GetSelectedElements()) {
                undoList.Add(o);
            }
            if (undoList.Count > 0) {
                CommandItem removeCI;
                removeCI = new StrokesAddedOrRemovedCI(_cmdStack, null, undoList);
                // Enqueue the command
                _cmdStack.Enqueue(removeCI);
            }

            foreach (UIElement o in undoList) {
                DeleteObject(o);
            }
        }

        /// <summary>
        /// Deletes in this order: OnDelete, the ObjectDeleted event while the element is still a
        /// child, removal from Children, then disposal when disposable.
        /// </summary>
        public void DeleteObject(UIElement element) {
            if (element is BoardToolboxControl) {
                ((BoardToolboxControl)element).OnDelete();
            }

            if (ObjectDeleted != null) {
                if (element is FrameworkElement) {
                    ObjectDeleted(this, (FrameworkElement)element);
                } else {
                    ObjectDeleted(this, null);
                }
            }
            Children.Remove(element);

            if (element is IDisposable) {
                ((IDisposable)element).Dispose();
            }
        }

        /// <summary>
        /// Cut and Copy both require at least one selected element.
        /// </summary>
        public Boolean CanCut() {
            return GetSelectedElements().Count > 0;
        }

        public Boolean CanCopy() {

            return GetSelectedElements().Count > 0;
        }

        /// <summary>
        /// Alignment needs two or more elements from GetElementsToAlignOrResize, for example three
        /// items selected inside one selected container.
        /// </summary>
        public Boolean CanAlign() {
            return GetElementsToAlignOrResize().Count > 1;
        }

        /// <summary>
        /// Gets all children that are selected, if ther's only one selected child and its a container control it will get all child inside the container control.
        /// </summary>
        /// <returns></returns>
        public Collection<UIElement> GetElementsToAlignOrResize() {
            // One selected coordinates container yields its own inner selection, one other element
            // yields an empty list, and two or more yield the selection itself.
            var res = new Collection<UIElement>();
            ReadOnlyCollection<UIElement> readOnlyCollection = GetSelectedElements();

            if (readOnlyCollection.Count == 1) {
                if (readOnlyCollection[0] is BoardCoordinatesContainerControl) {
                    var container = (BoardCoordinatesContainerControl)readOnlyCollection[0];
                    foreach (UIElement o in container.GetSelectedElements()) {
                        res.Add(o);
                    }
                }
            } else {
                foreach (UIElement o in readOnlyCollection) {
                    res.Add(o);
                }
            }
            return res;
        }

        /// <summary>
        /// Every element moves to the smallest left. Example: lefts 40, 25 and 60 all become 25.
        /// </summary>
        public void AlignLefts() {
            Collection<UIElement> elementsToAlign = GetElementsToAlignOrResize();
            double min = double.MaxValue;
            foreach (UIElement o in elementsToAlign) {
                min = Math.Min(min, GetLeft(o));
            }
            foreach (UIElement o in elementsToAlign) {
                SetLeft(o, min);
            }
        }

        /// <summary>
        /// The reference is the centre of the first framework element. Example: left 100 and width
        /// 80 give 140; an element 40 wide then gets left 120.
        /// </summary>
        public void AlignCenters() {
            Collection<UIElement> elementsToAlign = GetElementsToAlignOrResize();
            double avg = 0.0;
            foreach (UIElement o in elementsToAlign) {
                if (o is FrameworkElement) {
                    double minx = GetLeft(o);
                    double maxx = minx + ((FrameworkElement)o).ActualWidth;
                    avg = (((maxx - minx) / 2) + minx);
                    break;
                }
            }
            foreach (UIElement o in elementsToAlign) {
                if (o is FrameworkElement) {
                    SetLeft(o, avg - (((FrameworkElement)o).ActualWidth / 2));
                }
            }
        }

        /// <summary>
        /// The rightmost edge is found, then each element's left is set so its right edge meets it.
        /// Example: rights 60 and 130 give an element 50 wide a new left of 80.
        /// </summary>
        public void AlignRights() {
            Collection<UIElement> elementsToAlign = GetElementsToAlignOrResize();
            double max = 0.0;
            foreach (UIElement o in elementsToAlign) {
                if (o is FrameworkElement) {
                    max = Math.Max(max, GetLeft(o) + ((FrameworkElement)o).ActualWidth);
                }
            }
            foreach (UIElement o in elementsToAlign) {
                if (o is FrameworkElement) {
                    SetLeft(o, max - ((FrameworkElement)o).ActualWidth);
                }
            }
        }

        /// <summary>
        /// Adding double.MaxValue keeps Min from failing on an empty list; with no elements nothing
        /// is moved.
        /// </summary>
        public void AlignTops() {
            Collection<UIElement> elementsToAlign = GetElementsToAlignOrResize();
            var min = elementsToAlign.Select(GetTop).Concat(new[] { double.MaxValue }).Min();
            foreach (UIElement o in elementsToAlign) {
                SetTop(o, min);
            }
        }

        /// <summary>
        /// Each framework element's top is set so its vertical middle meets the value in avg.
        /// </summary>
        public void AlignMiddles() {
            Collection<UIElement> elementsToAlign = GetElementsToAlignOrResize();
            double avg = 0.0;
            foreach (UIElement o in elementsToAlign) {
                if (o is FrameworkElement) {
                    double minx = GetTop(o);
                    double maxx = minx + ((FrameworkElement)o).ActualHeight;
                    avg = (((maxx - minx) / 2) + minx);
                }
            }
            foreach (UIElement o in elementsToAlign) {
                if (o is FrameworkElement) {
                    SetTop(o, avg - (((FrameworkElement)o).ActualHeight / 2));
                }
            }
        }

        /// <summary>
        /// Like AlignRights, using tops and actual heights; the maximum starts at 0.
        /// </summary>
        public void AlignBottoms() {
            Collection<UIElement> elementsToAlign = GetElementsToAlignOrResize();
            double max = 0.0;
            foreach (UIElement o in elementsToAlign) {
                if (o is FrameworkElement) {
                    max = Math.Max(max, GetTop(o) + ((FrameworkElement)o).ActualHeight);
                }
            }
            foreach (UIElement o in elementsToAlign) {
                if (o is FrameworkElement) {
                    SetTop(o, max - ((FrameworkElement)o).ActualHeight);
                }
            }
        }

        /// <summary>
        /// Every framework element gets the largest actual width as its Width; MakeSameHeight does
        /// the same with heights.
        /// </summary>
        public void MakeSameWidth() {
            Collection<UIElement> elementsToAlign = GetElementsToAlignOrResize();
            double max = 0.0;
            foreach (UIElement o in elementsToAlign) {
                if (o is FrameworkElement) {
                    max = Math.Max(max, ((FrameworkElement)o).ActualWidth);
                }
            }
            foreach (UIElement o in elementsToAlign) {
                if (o is FrameworkElement) {
                    ((FrameworkElement)o).Width = max;
                }
            }
        }

        public void MakeSameHeight() {
            Collection<UIElement> elementsToAlign = GetElementsToAlignOrResize();
            double max = 0.0;
            foreach (UIElement o in elementsToAlign) {
                if (o is FrameworkElement) {
                    max = Math.Max(max, ((FrameworkElement)o).ActualHeight);
                }
            }
            foreach (UIElement o in elementsToAlign) {
                if (o is FrameworkElement) {
                    ((FrameworkElement)o).Height = max;
                }
            }
        }

        /// <summary>
        /// Width and height maxima are taken independently, possibly from different elements.
        /// Example: 100 x 30 and 60 x 50 both become 100 x 50.
        /// </summary>
        public void MakeSameBoth() {
            Collection<UIElement> elementsToAlign = GetElementsToAlignOrResize();
            double x = 0.0, y = 0.0;
            foreach (UIElement o in elementsToAlign) {
                if (o is FrameworkElement) {
                    x = Math.Max(x, ((FrameworkElement)o).ActualWidth);
                    y = Math.Max(y, ((FrameworkElement)o).ActualHeight);
                }
            }
            foreach (UIElement o in elementsToAlign) {
                if (o is FrameworkElement) {
                    ((FrameworkElement)o).Width = x;
                    ((FrameworkElement)o).Height = y;
                }
            }
        }

        /// <summary>
        /// Same rule as DeleteCanExecute.
        /// </summary>
        public Boolean CanDelete() {
            return GetSelectedElements().Count > 0;
        }

        #endregion

        /// <summary>
        /// Keeps the right-button event, because the hit-test filter callback has no access to it.
        /// </summary>
        private MouseButtonEventArgs m_MouseEvent;

        /// <summary>
        /// The ink presenter is hit-tested at the click point before the base handling runs.
        /// </summary>
        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e) {
            m_MouseEvent = e;
            System.Windows.Media.VisualTreeHelper.HitTest(InkPresenter, FilterHitTestResultsCallback, HitTestResultCallback, new PointHitTestParameters(e.GetPosition(this)));
            base.OnMouseRightButtonUp(e);
        }

        /// <summary>
        /// The first control reached is selected (design mode only), receives the right-button
        /// event again, and stops the walk; other visuals are passed over.
        /// </summary>
        private HitTestFilterBehavior FilterHitTestResultsCallback(DependencyObject target) {
            if (target is BoardBaseControl) {
                var ctrl = (BoardBaseControl)target;
                var lsObjUserSelected = new List<UIElement>();
                lsObjUserSelected.Add((UIElement)target);
                if (BoardContext.Current.IsDesignMode) {
                    Select(lsObjUserSelected);
                }
                ctrl.RaiseEvent(m_MouseEvent);
                return HitTestFilterBehavior.Stop;
            }
            return HitTestFilterBehavior.Continue;
        }

        /// <summary>
        /// For every container holding the element, the container activates it, unless it is a
        /// TileViewContainer. It then recurses with the container itself, so enclosing containers
        /// bring it forward too.
        /// </summary>
        private void GetContainingControl(UIElement element) {
            foreach (var cont in Utils.GetAllContainers(Children).OfType<BoardBaseContainerControl>()) {
                foreach (object item in cont.GetControlList()) {
                    FrameworkElement fwElement = cont.GetUserDroppedObject((FrameworkElement)item);
                    if (fwElement == element) {
                        // TileViewContainer case should not go through the activation, because it uses a tabcontrol to handle the container changes;
                        if (!(cont is TileViewContainer)) {
                            cont.ActivateControl(fwElement);
                        }
                        GetContainingControl(cont);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing outside design mode.
        /// </summary>
        public void SelectControl(UIElement element) {
            if (BoardContext.Current.IsDesignMode) {
                GetContainingControl(element);
                Select(new UIElement[] { element });
                element.Focus();
            }
        }

        /// <summary>
        /// The walk stops at the first hit, since the filter has already done the work.
        /// </summary>
        private static HitTestResultBehavior HitTestResultCallback(HitTestResult result) {
            return HitTestResultBehavior.Stop;
        }

        /// <summary>
        /// A rectangle moved past the top or left edge is clamped to 0 with its size unchanged.
        /// Example: left -15 and top 20 become 0 and 20. The move is then queued with the selected
        /// controls' IDs.
        /// </summary>
        private void MyInkCanvas_SelectionMovingOrResizing(object sender, InkCanvasSelectionEditingEventArgs e) {
            Rect newRect = e.NewRectangle;
            Rect oldRect = e.OldRectangle;
            // keep the selection inside the canvas
            if (newRect.Top < 0 || newRect.Left < 0) {
                var ri = new Rect(newRect.Left < 0 ? 0 : newRect.Left,
                                  newRect.Top < 0 ? 0 : newRect.Top,
                                  newRect.Width,
                                  newRect.Height);
                e.NewRectangle = ri;
            }
            CommandItem ci = new SelectionMovedOrResizedCI(_cmdStack, CreateListOfGuids(GetSelectedElements()), newRect, oldRect);
            _cmdStack.Enqueue(ci);
        }

        private static ReadOnlyCollection<Guid> CreateListOfGuids(IEnumerable<UIElement> readOnlyCollection) {
            var guids = new List<Guid>();
            // Only toolbox controls contribute IDs; other selected elements do not appear in the
            // list.
            foreach (BoardToolboxControl control in readOnlyCollection.OfType<BoardToolboxControl>()) {
                guids.Add(control.ID);
            }



            return new ReadOnlyCollection<Guid>(guids);
        }

        /// <summary>
        /// Registers the element under the name in this designer's name scope.
        /// </summary>
        public void RegisterCanvasName(string p, FrameworkElement img2) {
            RegisterName(p, img2);
        }

        /// <summary>
        /// Reads and writes the ink canvas Left and Top attached values, which may be NaN when
        /// unset.
        /// </summary>
        public Point GetPosition(FrameworkElement frameworkElement) {
            var p = new Point { X = GetLeft(frameworkElement), Y = GetTop(frameworkElement) };
            return p;
        }

        public void SetPosition(FrameworkElement frameworkElement, Point p) {
            SetLeft(frameworkElement, p.X);
            SetTop(frameworkElement, p.Y);
        }

        /// <summary>
        /// Each printable child is cast to BoardToolboxControl and informed; PrepareForPrinting
        /// skips null entries.
        /// </summary>
        public void PrintingCompleted() {
            foreach (BoardToolboxControl control in AllChildrenForPrinting) {
                control.PrintingCompleted();
            }
        }

        public void PrepareForPrinting() {
            foreach (BoardToolboxControl control in AllChildrenForPrinting) {
                if (control != null) {
                    control.PrepareForPrinting();
                }
            }
        }

        /// <summary>
        /// Both public overloads forward to the shared utilities with this designer; the private
        /// one adds the tuner refresh flag.
        /// </summary>
        public void PreviewLayoutInvalidated(Guid doNotInvalidateThisLayout, String invalidateOnlyThisDb) {
            BoardDesignersUtilities.PreviewLayoutInvalidated(doNotInvalidateThisLayout, invalidateOnlyThisDb, this);
        }

        public void LayoutInvalidated(Guid doNotInvalidateThisLayout, String invalidateOnlyThisDb) {
            BoardDesignersUtilities.LayoutInvalidated(doNotInvalidateThisLayout, invalidateOnlyThisDb, this);
        }

        private void LayoutInvalidated(Guid doNotInvalidateThisLayout, String invalidateOnlyThisDb, Boolean refreshTuners) {
            BoardDesignersUtilities.LayoutInvalidated(doNotInvalidateThisLayout, invalidateOnlyThisDb, refreshTuners, this);
        }

        public void RefreshStringSubstitutionControls() {
            BoardDesignersUtilities.RefreshStringSubstitutionControls(this);
        }

        /// <summary>
        /// Without refresh, data entry controls are reset from the container. With refresh, the
        /// preview notice and then the invalidation run, with the tuner refresh flag off.
        /// </summary>
        public void ResetContainer(Boolean refresh) {
            if (!refresh) {
                foreach (IDataEntryControl entryControl in AllChildren.OfType<IDataEntryControl>()) {
                    entryControl.ResetDataEntryFromATOContainer();
                }
            } else {
                PreviewLayoutInvalidated(Guid.Empty, null);
                LayoutInvalidated(Guid.Empty, null, false);
            }
        }

        #region IDataEntryContainer Members
        /// <summary>
        /// True when every tuner is set, and also when there are no tuners, for example while
        /// IsActive is false.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public Boolean EnablesRefresh {
            get {
                foreach (ITunerControl ctrl in Tuners) {
                    if (!ctrl.IsSet) { return false; }
                }
                return true;
            }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        public Boolean IsActive { get; set; }

        public void NotifyDataEntryStatus() {
            BoardClientUtils.BlockUnBlockTuners(this);
        }

        /// <summary>
        /// Returns an empty list while inactive; otherwise it returns every nested tuner control.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<ITunerState> Tuners {
            get {
                var res = new List<ITunerControl>();
                if (IsActive) {
                    List<UIElement> allLevelChildren = Utils.GetAllChildren(Children);
                    res.AddRange(allLevelChildren.OfType<ITunerControl>());
                }
                return res;
            }
        }

        /// <summary>
        /// Saving and undoing data entry are both skipped unless EnablesRefresh is true.
        /// </summary>
        public void SaveDataEntry(Boolean disableRefresh) {
            if (EnablesRefresh) {
                foreach (IDataEntryControl entryControl in AllChildren.OfType<IDataEntryControl>()) {
                    entryControl.SaveDataEntry(disableRefresh);
                }
            }
        }

        public void UndoDataEntry() {
            if (EnablesRefresh) {
                foreach (IDataEntryControl entryControl in AllChildren.OfType<IDataEntryControl>()) {
                    entryControl.UndoDataEntry();
                }
            }
        }
        #endregion

        #region ISynchronizable Members
        /// <summary>
        /// This designer always reports an empty guid as its ID.
        /// </summary>
        public Guid ID { get { return Guid.Empty; } }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        public bool AutoRefresh { get; set; }

        /// <summary>
        /// Returns the direct children only.
        /// </summary>
        public IEnumerable GetChildren() {
            return Children;
        }

        #endregion


        #region IBoardPageDesigner Members


        /// <summary>
        /// The explicit interface members forward to the inherited canvas methods, properties and
        /// events.
        /// </summary>
        ReadOnlyCollection<UIElement> IBoardPageDesigner.GetSelectedElements() {
            return this.GetSelectedElements();
        }

        bool IBoardPageDesigner.CanPaste() {
            return this.CanPaste();
        }

        #endregion


        #region IBoardPageDesigner Members


        System.Windows.Controls.ContextMenu IBoardPageDesigner.ContextMenu {
            get {
                return this.ContextMenu;
            }
            set {
                this.ContextMenu = value;
            }
        }

        /// <summary>
        /// Handlers added through the interface go directly to the ink canvas SelectionChanged
        /// event, the same one the designer's own handler uses.
        /// </summary>
        event EventHandler IBoardPageDesigner.SelectionChanged {
            add {
                this.SelectionChanged += value;
            }
            remove {
                this.SelectionChanged -= value;
            }
        }

        event ContextMenuEventHandler IBoardPageDesigner.ContextMenuOpening {
            add {
                this.ContextMenuOpening += value;
            }
            remove {
                this.ContextMenuOpening -= value;
            }
        }

        #endregion
    }
}
