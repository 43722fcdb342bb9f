/*
 * Hosts dropped toolbox controls in a panel whose Rows and Columns values are switched among three
 * presets (horizontal, vertical, grid) from a formatting button that shows only while the mouse is
 * over the panel in design mode. On first load, the panel's own context menu items, plus a
 * separator and the three preset buttons, are moved onto that button's context menu, and the
 * panel's menu is removed. Each added child's preview double-click is hooked to record it, and
 * GetInnerControl hands that recorded control out once and then clears it. Dispose unhooks the
 * child handlers and the design-mode listener added in ControlEventsInitialization.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardUtilities;
using BoardUtilities.Globalization;
using Popup = ActiproSoftware.Windows.Controls.Ribbon.Controls.Popup;
using ContextMenu = ActiproSoftware.Windows.Controls.Ribbon.Controls.ContextMenu;
using Menu = ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu;
using Separator = ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator;
using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using System.CodeDom.Compiler;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for BoardUniformPanel.xaml
    /// </summary>
    public partial class BoardUniformPanel : BoardReorderContainerControl, IBoardGenericWrapperControl
    {
        /// <summary>
        /// Set by the last preview double-click on a child and cleared by every GetInnerControl
        /// call, so it holds at most one pending selection.
        /// </summary>
        BoardToolboxControl m_selectedControl;

        private int m_Rows;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int Rows
        {
            get { return m_Rows; }
            set
            {
                // There is no equality check, so every assignment raises the notification, even
                // when the value is unchanged.
                m_Rows = value;
                NotifyPropertyChanged("Rows");
            }
        }

        private int m_Columns;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int Columns
        {
            get { return m_Columns; }
            set
            {
                // Like Rows, this raises on every assignment; each preset handler sets Rows first,
                // so listeners get two separate notifications per preset.
                m_Columns = value;
                NotifyPropertyChanged("Columns");
            }
        }

        public BoardUniformPanel()
        {
            InitializeComponent();

            MouseEnter += BoardWrapPanel_MouseEnter;
            MouseLeave += BoardWrapPanel_MouseLeave;

            // Loaded is one-shot because its handler unsubscribes itself; SizeChanged stays hooked
            // until Dispose.
            Loaded += BoardUniformPanel_Loaded;
            SizeChanged += BoardUniformPanel_SizeChanged;
        }

        /// <summary>
        /// Passing this, typed as BoardUniformPanel, lets the visitor pick its overload for this
        /// panel type.
        /// </summary>
        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }

        private void BoardUniformPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetPlaceHolderVisibility(placeHolder);
        }

        public override void ControlEventsInitialization()
        {
            base.ControlEventsInitialization();

            // The handler only hides the formatting button when design mode turns off; Dispose
            // removes this subscription.
            BoardContext.Current.PropertyChanged += UniformPanelDesignModePropertyChanged;
        }

        private void BoardUniformPanel_Loaded(object sender, RoutedEventArgs e)
        {
            // Unhooked first so the menu move runs only once, even if the panel is loaded again
            // later.
            Loaded -= BoardUniformPanel_Loaded;
            MoveContextMenu();

            SetPlaceHolderVisibility(placeHolder);
        }
 
        public override void ActivateControl(FrameworkElement control)
        {
        }

        protected override void OnControlAdded(IList addedControls, int startingIndex)
        {
            base.OnControlAdded(addedControls, startingIndex);
            // The foreach casts each added item to BoardBaseControl, so every added item must be
            // one, or an InvalidCastException is thrown after the base has already processed the
            // addition.
            foreach (BoardBaseControl control in addedControls)
            {
                control.PreviewMouseDoubleClick += BoardBookControl_PreviewMouseDoubleClick;
            }
        }

        protected override void OnControlRemoved(IList removedControls, int startingIndex)
        {
            base.OnControlRemoved(removedControls, startingIndex);
            // Each removed item is cast to BoardToolboxControl; unhooking it stops a removed child
            // from setting m_selectedControl.
            foreach (BoardToolboxControl control in removedControls)
            {
                control.PreviewMouseDoubleClick -= BoardBookControl_PreviewMouseDoubleClick;
            }
        }

        private void BoardBookControl_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Records the child as the pending selection; Handled stays false so other handlers
            // along the route still receive the double-click.
            m_selectedControl = (BoardToolboxControl)sender;
            e.Handled = false;
        }

        public IBoardToolboxControl GetInnerControl()
        {
            // The finally clears the selection after the return value is computed, so a second
            // call returns null until another child is double-clicked; a wrapped child is
            // unwrapped through its own GetInnerControl.
            try
            {
                if (m_selectedControl != null)
                {
                    if (m_selectedControl is IBoardGenericWrapperControl)
                        return ((IBoardGenericWrapperControl)m_selectedControl).GetInnerControl();
                    return m_selectedControl;
                }

                return null;
            }
            finally
            {
                m_selectedControl = null;
            }
        }

        private void MoveContextMenu()
        {
            // Returns early when the panel has no context menu, which is also the case on any call
            // after the first, since the end of this method sets it to null.
            if (ContextMenu == null)
            {
                return;
            }

            formattingButton.ContextMenu = new ContextMenu();
            formattingButton.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;

            // The first item of the panel's context menu must be a Menu, or this cast throws; the
            // separator and preset buttons are appended to it, so they travel with it in the move
            // below.
            var items = (Menu)this.ContextMenu.Items[0];

            var separator = new Separator();
            // Each new entry binds its Visibility to EditModeMenuItemBinding instead of fixing it.
            separator.SetBinding(Separator.VisibilityProperty, EditModeMenuItemBinding);
            items.Items.Add(separator);

            var horizontalItem = new Button();
            horizontalItem.SetBinding(Button.VisibilityProperty, EditModeMenuItemBinding);
            horizontalItem.Label = Localize.Me("Horizontal");
            horizontalItem.Click += horizontal_Click;
            items.Items.Add(horizontalItem);

            var verticalMenuItem = new Button();
            verticalMenuItem.SetBinding(Button.VisibilityProperty, EditModeMenuItemBinding);
            verticalMenuItem.Label = Localize.Me("Vertical"); 
            verticalMenuItem.Click += vertical_Click;
            items.Items.Add(verticalMenuItem);

            var gridMenuItem = new Button();
            gridMenuItem.SetBinding(Button.VisibilityProperty, EditModeMenuItemBinding);
            gridMenuItem.Label = Localize.Me("Grid");
            gridMenuItem.Click += grid_Click;
            items.Items.Add(gridMenuItem);


            // Each item is removed before it is added because a WPF element can have only one
            // logical parent; taking index 0 until the count reaches zero keeps the original
            // order.
            if (ContextMenu != null)
                while(ContextMenu.Items.Count != 0)
                {
                    object item = ContextMenu.Items[0];
                    ContextMenu.Items.RemoveAt(0);
                    formattingButton.ContextMenu.Items.Add(item);
                }

            // With the panel's menu cleared, a right-click can no longer open the old menu;
            // OnMouseRightButtonUp opens the button's menu instead.
            ContextMenu = null;
        }

        public override void Dispose()
        {
            foreach (FrameworkElement control in ControlList)
            {
                // Each entry of ControlList is unwrapped with GetUserDroppedObject and cast to
                // BoardToolboxControl, so every dropped object must be of that type.
                BoardToolboxControl currControl =
                    (BoardToolboxControl) GetUserDroppedObject(control);

                currControl.PreviewMouseDoubleClick -= BoardBookControl_PreviewMouseDoubleClick;
            }

            SizeChanged -= BoardUniformPanel_SizeChanged;
            BoardContext.Current.PropertyChanged -= UniformPanelDesignModePropertyChanged;
            

            base.Dispose();
        }

        protected override FrameworkElement GetPlaceHolder()
        {
            return placeHolder;
        }

        private void UniformPanelDesignModePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only leaving design mode acts here; entering it leaves the button hidden until the
            // next MouseEnter shows it.
            if (e.PropertyName == "IsDesignMode")
                if (!BoardContext.Current.IsDesignMode)
                    formattingButton.Visibility = Visibility.Hidden;
        }


        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            // The button's menu opens only when the right-click came from a
            // TransparentImageButton; Handled is set in every case and the base is not called.
            if (e.Source is TransparentImageButton && formattingButton.ContextMenu != null)
                formattingButton.ContextMenu.IsOpen = true;

            e.Handled = true;
        }    
        
        /// <summary>
        /// Grid sets both Rows and Columns to 0; vertical (Rows 0, Columns 1) and horizontal (Rows
        /// 1, Columns 0) each fix one dimension to 1 and leave the other at 0.
        /// </summary>
        void grid_Click(object sender, RoutedEventArgs e)
        {
            formattingButton.Visibility = Visibility.Hidden;

            Rows = 0;
            Columns = 0;
        }

        void vertical_Click(object sender, RoutedEventArgs e)
        {
            formattingButton.Visibility = Visibility.Hidden;

            Rows = 0;
            Columns = 1;
        }

        void horizontal_Click(object sender, RoutedEventArgs e)
        {
            formattingButton.Visibility = Visibility.Hidden;

            Rows = 1;
            Columns = 0;
        }

        
        void BoardWrapPanel_MouseLeave(object sender, MouseEventArgs e)
        {
            formattingButton.Visibility = Visibility.Hidden;
        }

        void BoardWrapPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            // Outside design mode the button is forced hidden, so it appears only when the mouse
            // hovers in design mode; MouseLeave hides it in every case.
            if (!BoardContext.Current.IsDesignMode)
            {
                formattingButton.Visibility = Visibility.Hidden;
                return;
            }

            formattingButton.Visibility = Visibility.Visible; 
        }

        void formattingButton_Click(object sender, RoutedEventArgs e)
        {
            // The menu is null when the panel had no context menu at load, because MoveContextMenu
            // then returns before creating it.
            if (formattingButton.ContextMenu != null)
                formattingButton.ContextMenu.IsOpen = true;
            formattingButton.Visibility = Visibility.Visible; //this because when exiting from the control context menu mode mouse does not enter control
        }

        public override string GetObjectFriendlyName
        {
            // Localized on every read, so the name follows the language current at that moment.
            get { return Localize.Me("Matrix Container"); }
        }

        public override void InitializeContentForPrinting()
        {
            FrameworkElement element;

            // Walks List.Items and unwraps each item; only content that implements
            // IBoardInitializeForPrinting is forwarded the call, and other children are skipped.
            foreach (FrameworkElement control in List.Items)
            {
                element = GetUserDroppedObject(control);

                if (element is IBoardInitializeForPrinting)
                {
                    ((IBoardInitializeForPrinting)element).InitializeContentForPrinting();
                }
            }
        }
    }
}
