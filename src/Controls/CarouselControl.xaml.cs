/*
 * Hosts dropped child controls in a rotating carousel whose layout depends on a carousel type held
 * in the configuration properties and on the control's own size. Changes to that type, to the
 * control's size or to the control list all feed one refresh path: the items-per-page count is
 * recomputed and change notifications are raised for the item and content sizes, which children
 * are bound to through BindObjectSize. ManagePlaceHolders keeps at least three entries by padding
 * with tagged TextBlock placeholders, which GetUserDroppedObject then hides from callers.
 * Double-clicks, wheel, touch and button handlers drive navigation, maximizing and deletion, and
 * Dispose detaches the handlers hooked in the constructor and in OnControlAdded.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Serialization;
using Infragistics.Windows.Controls;
using BoardUtilities;
using BoardUtilities.Globalization;

using BoardBaseClasses;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for CarouselControl.xaml
    /// </summary>
    public partial class CarouselControl : BoardReorderContainerControl, INotifyPropertyChanged, IBoardSlideShowControl, IBoardGenericWrapperControl
    {

        #region | Ribbon / Window configuration |

        private BoardConfigurationControlCollection _ribbonConfigurationControls;
        private BoardConfigurationControlCollection _windowConfigurationControls;

        /// <summary>
        /// Built lazily on first read and cached afterwards, so the carousel configuration always
        /// sits ahead of the inherited ribbon entries.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get
            {
                if (_ribbonConfigurationControls == null)
                {
                    _ribbonConfigurationControls = new BoardConfigurationControlCollection();
                    _ribbonConfigurationControls.Add(new CarouselConfiguration());
                    _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                }
                return _ribbonConfigurationControls;
            }
        }

        /// <summary>
        /// Built once like the ribbon list, ordered as the carousel configuration, then the
        /// inherited entries, then the slide-show configurator last.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                if (_windowConfigurationControls == null)
                {
                    _windowConfigurationControls = new BoardConfigurationControlCollection();
                    _windowConfigurationControls.Add(new CarouselConfiguration());
                    _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                    _windowConfigurationControls.Add(new SlideShowConfigurator());
                }
                return _windowConfigurationControls;
            }
        }
        #endregion region | Ribbon / Window configuration |

        /// <summary>
        /// Last child that received a double-click; GetInnerControl reads it and clears it.
        /// </summary>
        private BoardToolboxControl m_selectedControl;

        /// <summary>
        /// Only records the sender; Handled stays false so the double-click keeps routing to the
        /// child and to other handlers.
        /// </summary>
        private void BoardBookControl_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            m_selectedControl = (BoardToolboxControl)sender;
            e.Handled = false;
        }

        /// <summary>
        /// Unwraps a wrapper control to its inner control, and the finally block clears the stored
        /// selection, so each double-click yields at most one non-null result.
        /// </summary>
        public IBoardToolboxControl GetInnerControl()
        {
            try
            {
                if (m_selectedControl != null)
                {
                    if (m_selectedControl is IBoardGenericWrapperControl)
                    {
                        return ((IBoardGenericWrapperControl)m_selectedControl).GetInnerControl();
                    }
                    return m_selectedControl;
                }
                else
                {
                    return null;
                }
            }
            finally
            {
                m_selectedControl = null;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CarouselConfigurationProperties CarouselConfigurationProperties
        {
            // If the current configuration is some other type, its values are shallow-copied into
            // a new carousel configuration, which is assigned through the ConfigurationProperties
            // setter so the change handler is rehooked on it.
            get
            {
                if (!(ConfigurationProperties is CarouselConfigurationProperties))
                {
                    CarouselConfigurationProperties tempConfiguration = new CarouselConfigurationProperties();
                    Utils.ShallowCloneToAnotherObject(ConfigurationProperties, tempConfiguration);
                    ConfigurationProperties = tempConfiguration;
                }
                return (CarouselConfigurationProperties)ConfigurationProperties;
            }
            set
            {
                ConfigurationProperties = value;
                NotifyPropertyChanged("CarouselConfigurationProperties");
            }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override ControlConfigurationProperties ConfigurationProperties
        {
            get { return base.ConfigurationProperties; }
            // The handler is moved from the old configuration object to the new one so only the
            // current object drives carousel-type updates; the layout is then refreshed for
            // whatever type the new object holds.
            set
            {
                base.ConfigurationProperties.PropertyChanged -= ConfigurationPropertiesPropertyChanged;
                base.ConfigurationProperties = value;
                
                base.ConfigurationProperties.PropertyChanged += ConfigurationPropertiesPropertyChanged;
                 
                NotifyPropertyChanged("ConfigurationProperties");
                NotifyPropertyChanged("CarouselType");
                ManageCarouselType();
            }
        }

        /// <summary>
        /// Reacts only to CarouselType changes, since those alter page size and the item and
        /// content sizes.
        /// </summary>
        private void ConfigurationPropertiesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CarouselType")
            {
                ManageCarouselType();
            }
        }

        /// <summary>
        /// Recomputes the page size and raises notifications so bindings to the path and to the
        /// derived sizes re-read them.
        /// </summary>
        private void ManageCarouselType()
        {
            CalculateItemsPerPage();
            NotifyPropertyChanged("CustomPath");
            NotifyPropertyChanged("CarouselItemSize");
            NotifyPropertyChanged("ContentHeight");
            NotifyPropertyChanged("ContentWidth");
        }

        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public bool Ellipse
        {
            // If reading the carousel type throws, this and the Horizontal and SlideShow flags
            // each report true.
            get
            {
                try
                {
                    return CarouselConfigurationProperties.CarouselType == CarouselType.Elliptical;
                }
                catch
                {
                    return true;
                }
            }
        }

        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public bool Horizontal
        {
            get
            {
                try
                {
                    return CarouselConfigurationProperties.CarouselType == CarouselType.Horizontal;
                }
                catch
                {
                    return true;
                }
            }
        }

        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public bool SlideShow
        {
            get
            {
                try
                {
                    return CarouselConfigurationProperties.CarouselType == CarouselType.SlideShow;
                }
                catch
                {
                    return true ;
                }
            }
        }

        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public System.Windows.Shapes.Path CustomPath
        {
            // Elliptical layout gets null; any other type gets the path named CustomPathLinear
            // from the XAML name scope.
            get
            {
                if (Ellipse)
                {
                    return null;
                }
                else
                {
                    return (System.Windows.Shapes.Path)FindName("CustomPathLinear");
                }

            }
            // The assigned value is ignored; setting only prompts bindings to re-read the getter.
            set
            {
                NotifyPropertyChanged("CustomPath");

            }
        }
        
        public CarouselControl()
        {
            // Set before InitializeComponent so XAML bindings to the configuration find a carousel
            // configuration at load time.
            ConfigurationProperties = new CarouselConfigurationProperties();

            InitializeComponent();
            ControlList.CollectionChanged += ControlList_CollectionChanged;

            SizeChanged += CarouselControl_SizeChanged;
            Loaded += CarouselControl_Loaded;
        }

        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Detaches itself so placeholder setup runs only on the first load.
        /// </summary>
        void CarouselControl_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= CarouselControl_Loaded;
            ManagePlaceHolders();
            SetPlaceHolderVisibility(placeHolder);
        }

        /// <summary>
        /// The panel was stored in the list box Tag by carouselPresenter_Loaded. The first move
        /// records a reference point; once the finger has drifted more than 50 units horizontally,
        /// a leftward swipe (start X greater than current X) navigates to the next item and a
        /// rightward one to the previous, and the reference point resets so a long swipe can step
        /// several items.
        /// </summary>
        void carouselPresenter_TouchMove(object sender, TouchEventArgs e)
        {
            Infragistics.Windows.Controls.XamCarouselPanel panel = (sender as XamCarouselListBox).Tag as Infragistics.Windows.Controls.XamCarouselPanel;
            if (prevPoint == null)
            {
                prevPoint = e.GetTouchPoint(sender as UIElement);
            }
            if (prevPoint != null)
            {
                if (Math.Abs(prevPoint.Position.X - e.GetTouchPoint(sender as UIElement).Position.X) > 50)
                {
                    if (prevPoint.Position.X > e.GetTouchPoint(sender as UIElement).Position.X)
                    {
                        panel.ExecuteCommand(XamCarouselPanelCommands.NavigateToNextItem);
                    }
                    else
                    {
                        panel.ExecuteCommand(XamCarouselPanelCommands.NavigateToPreviousItem);
                    }
                    prevPoint = e.GetTouchPoint(sender as UIElement);
                }
            }
        }

        /// <summary>
        /// Finds the carousel panel inside the list box's visual tree and keeps it in the list box
        /// Tag for the touch handler.
        /// </summary>
        void carouselPresenter_Loaded(object sender, RoutedEventArgs e)
        {
            Infragistics.Windows.Controls.XamCarouselPanel panel = Infragistics.Windows.Utilities.GetDescendantFromType(sender as System.Windows.DependencyObject, typeof(Infragistics.Windows.Controls.XamCarouselPanel), true) as Infragistics.Windows.Controls.XamCarouselPanel;
            (sender as XamCarouselListBox).Tag = panel; 
        }

        /// <summary>
        /// Reference point for the current swipe; cleared on touch up so the next touch starts
        /// fresh.
        /// </summary>
        System.Windows.Input.TouchPoint prevPoint = null;
        void productCarousel_TouchUp(object sender, TouchEventArgs e)
        {
            prevPoint = null;
        }

        public Size CarouselItemSize
        {
            // Derived from the actual size per type: at 900 by 600, elliptical gives 450 by 300,
            // horizontal and the fallback give 300 by 400, and slide show gives 600 by about 545.
            get
            {
                if (Ellipse)
                {
                    return new Size(ActualWidth / 2, ActualHeight / 2);
                }
                else if (Horizontal)
                {
                    return new Size(ActualWidth / 3f, ActualHeight / 1.5f);
                }
                else if (SlideShow)
                {
                    return new Size(ActualWidth / 1.5, ActualHeight / 1.1);
                }
                else {
                    return new Size(ActualWidth / 3f, ActualHeight / 1.5f);
                }

            }
        }

        public double ContentHeight
        {
            // Item height less 55, or 0 when the item height is 0; an elliptical item 300 high
            // gives 245.
            get
            {
                if (this.CarouselItemSize.Height != 0)
                {
                    return CarouselItemSize.Height - 55;
                }
                return 0;

            }
        }

        public double ContentWidth
        {
            // Item width less 20, or 0 when the width is 0; a horizontal item 300 wide gives 280.
            get
            {
                if (this.CarouselItemSize.Width != 0)
                {
                    return CarouselItemSize.Width - 20;
                }
                return 0;
            }
        }

        /// <summary>
        /// Set by ManagePlaceHolders when all three entries are placeholders; it decides
        /// PlaceholderVisibility.
        /// </summary>
        private Boolean _isShowingOnlyPlaceholders = false;

        public override Visibility PlaceholderVisibility
        {
            get
            {
                if (_isShowingOnlyPlaceholders)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }
        
        /// <summary>
        /// Size feeds both the page count and every derived size, so all are refreshed together.
        /// </summary>
        void CarouselControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            CalculateItemsPerPage();
            SetPlaceHolderVisibility(placeHolder);
            NotifyPropertyChanged("CarouselItemSize");
            NotifyPropertyChanged("ContentHeight");
            NotifyPropertyChanged("ContentWidth");
        }

        /// <summary>
        /// Under 650 wide the page always shows 3. Wider, slide show or three or fewer items show
        /// 3, exactly four items show 4 when elliptical and 3 otherwise, and five or more show 5.
        /// It is a no-op until the XAML presenter exists.
        /// </summary>
        private void CalculateItemsPerPage()
        {
            if (carouselPresenter == null)
            {
                return;
            }
            if (this.ActualWidth < 650)
            {
                carouselPresenter.ViewSettings.ItemsPerPage = 3;
            }
            else
            {
                if (ControlList.Count <= 3 || SlideShow)
                {
                    carouselPresenter.ViewSettings.ItemsPerPage = 3;
                    return;
                }
                else if (ControlList.Count == 4 && Ellipse)
                {
                    carouselPresenter.ViewSettings.ItemsPerPage = 4;
                    return;
                }
                else if (ControlList.Count == 4 && !Ellipse)
                {
                    carouselPresenter.ViewSettings.ItemsPerPage = 3;
                    return;
                }
                else {
                    carouselPresenter.ViewSettings.ItemsPerPage = 5;
                    return;

                }
            }            
        }

        /// <summary>
        /// New children get their size bindings before the page count and sizes are recalculated
        /// for the new item count.
        /// </summary>
        private void ControlList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (FrameworkElement child in e.NewItems)
                {
                    BindObjectSize(child);
                }
            }
            CalculateItemsPerPage();
            NotifyPropertyChanged("CarouselItemSize");
            NotifyPropertyChanged("ContentHeight");
            NotifyPropertyChanged("ContentWidth");
        }

        /// <summary>
        /// Content-type controls get fixed Width and Height bound to the content size, while
        /// containers and charts get only minimums so they can grow; any other element is left
        /// unbound.
        /// </summary>
        private void BindObjectSize(FrameworkElement element)
        {
            if (element is IDataViewOptionsControl
                || element is BoardTabControl
                || element is RtfControl
                || element is BubbleChart3DControl
                || element is CockpitControl)
            {
                Binding widthBinding = new Binding("ContentWidth");
                widthBinding.Source = this;
                element.SetBinding(FrameworkElement.WidthProperty, widthBinding);

                Binding heightBinding = new Binding("ContentHeight");
                heightBinding.Source = this;
                element.SetBinding(FrameworkElement.HeightProperty, heightBinding);
            }
            else
            if (element is BoardBaseContainerControl
                || element is ChartControl)
            {
                Binding widthBinding = new Binding("ContentWidth");
                widthBinding.Source = this;
                element.SetBinding(FrameworkElement.MinWidthProperty, widthBinding);

                Binding heightBinding = new Binding("ContentHeight");
                heightBinding.Source = this;
                element.SetBinding(FrameworkElement.MinHeightProperty, heightBinding);
            }
        }

        /// <summary>
        /// Rebalances placeholders first so the selection targets the dropped element in the
        /// settled list.
        /// </summary>
        public override void ControlDropped(FrameworkElement element)
        {
            ManagePlaceHolders();
            carouselPresenter.SelectedItem = element;
         }

        /// <summary>
        /// Below three entries, tagged TextBlocks sized to the content area are added until there
        /// are three, then counted to decide whether only placeholders are shown. At exactly four
        /// entries, the first TextBlock found is disposed if possible and removed, then the loop
        /// stops; for example two placeholders plus one real control plus a drop make four, and one
        /// placeholder goes.
        /// </summary>
        private void ManagePlaceHolders()
        {
            int numberOfPlaceHolders = 0;

            if (ControlList.Count < 3)
            {
                while (ControlList.Count < 3)
                {
                    TextBlock placeHolder = new TextBlock();

                    placeHolder.TextWrapping = TextWrapping.Wrap;
                    placeHolder.Text = BoardUtilities.Globalization.Localize.Me("Placeholder: this control looks better with at least 3 items.");
                    placeHolder.Width = Math.Max(0, ContentWidth);
                    placeHolder.Height = Math.Max(0, ContentHeight);
                    placeHolder.Tag = "Placeholder";

                    ControlList.Add(placeHolder);
                }

                foreach (FrameworkElement child in ControlList)
                {
                    if (child is TextBlock && ((TextBlock)child).Tag.ToString() == "Placeholder")
                    {
                        numberOfPlaceHolders += 1;
                    }
                }

                if (numberOfPlaceHolders == 3)
                {
                    _isShowingOnlyPlaceholders = true;
                }
                else
                {
                    _isShowingOnlyPlaceholders = false;
                }
            }
            else if (ControlList.Count == 4)
            {
                _isShowingOnlyPlaceholders = false;

                foreach (FrameworkElement child in ControlList)
                {
                    if (child is TextBlock)
                    {
                        if (child is IDisposable)
                        {
                            ((IDisposable)child).Dispose();
                        }
                        ControlList.Remove(child);
                        break;
                    }
                }
            }
            SetPlaceHolderVisibility(placeHolder);
        }

        /// <summary>
        /// Children hook the double-click handler here so GetInnerControl can report which one was
        /// double-clicked.
        /// </summary>
        protected override void OnControlAdded(System.Collections.IList addedControls, int startingIndex)
        {
            base.OnControlAdded(addedControls, startingIndex);
            foreach (FrameworkElement element in addedControls)
            {
                if (element is BoardToolboxControl)
                {
                    ((BoardToolboxControl)element).PreviewMouseDoubleClick += new MouseButtonEventHandler(BoardBookControl_PreviewMouseDoubleClick);
                }
            }
        }

        /// <summary>
        /// TextBlocks are placeholders, so they map to null and are never treated as user content.
        /// </summary>
        public override FrameworkElement GetUserDroppedObject(FrameworkElement element)
        {
            if (element is TextBlock)
            {
                return null;
            }
            else
            {
                return element;
            }
        }

        /// <summary>
        /// Size bindings are applied before the base class adds the element to the list.
        /// </summary>
        protected override void AddElementToControlList(FrameworkElement element, Point dropPosition)
        {
            BindObjectSize(element);
            base.AddElementToControlList(element, dropPosition);
        }
        
        /// <summary>
        /// Positive wheel delta scrolls one line left and negative one line right; marking it
        /// handled keeps an enclosing scroller from also scrolling.
        /// </summary>
        private void This_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (ControlList.Count == 0)
            {
                return;
            }
            if (carouselPresenter.ScrollInfo == null)
            {
                return;
            }
            if (e.Delta > 0)
            {
                this.carouselPresenter.ScrollInfo.LineLeft();
            }
            else
            {
                this.carouselPresenter.ScrollInfo.LineRight();
            }
            e.Handled = true;
        }

        /// <summary>
        /// The clicked button's Tag holds the item; it is disposed if possible, removed, and the
        /// placeholders are refilled to keep three entries.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (((FrameworkElement)((DependencyObject) sender).GetValue(System.Windows.FrameworkElement.TagProperty)) is IDisposable)
            {
                ((IDisposable)((DependencyObject)sender).GetValue(System.Windows.FrameworkElement.TagProperty)).Dispose();
            }
            ControlList.Remove((FrameworkElement)((DependencyObject)sender).GetValue(System.Windows.FrameworkElement.TagProperty));
            ManagePlaceHolders();
            e.Handled = true;
        }

        /// <summary>
        /// Ignores out-of-range indexes, design mode and a missing presenter; items marked
        /// INotMaximizable are never maximized.
        /// </summary>
        private void Maximize(int index)
        {
            if (index < 0 || BoardContext.Current.IsDesignMode || carouselPresenter == null || index >= carouselPresenter.Items.Count)
            {
                return;
            }
            FrameworkElement element = (FrameworkElement) carouselPresenter.Items[index];
            if (!(element is INotMaximizable))
            {
                MaximizeControl(element);
            }
        }


        private void Maximize_Click(object sender, RoutedEventArgs e)
        {
            if (BoardContext.Current.IsDesignMode)
            {
                return;
            }
            // The button Tag holds the item; an item not in the list gives -1, which Maximize
            // rejects.
            int selectedIndex = carouselPresenter.Items.IndexOf(((DependencyObject)sender).GetValue(System.Windows.FrameworkElement.TagProperty));
            Maximize(selectedIndex);
            e.Handled = true;
        }

        private void carouselPresenter_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // WORKAROUND awful bug in infragistics: sometime, when designing, try to deselect an item, and than select another.. and you'll realize that the new selecteditem is back to the ... olditem.  WTF
            if (carouselPresenter == null || carouselPresenter.ViewSettings == null || carouselPresenter.ScrollInfo == null)
            {
                return;
            }
            // The middle slot is half the page size rounded up: 5 per page gives 3, 4 gives 2.
            // With 5 per page and index 7 selected, the offset is 7 - 3 + 1 = 5, which puts the
            // selection in the middle slot.
            int rest = 0;
            Math.DivRem((int)carouselPresenter.ViewSettings.ItemsPerPage, 2, out rest);
            int middleSlot = carouselPresenter.ViewSettings.ItemsPerPage / 2;
            if (rest > 0)
            {
                middleSlot++;
            }

            carouselPresenter.ScrollInfo.SetVerticalOffset( carouselPresenter.SelectedIndex - middleSlot + 1  );
        }

        /// <summary>
        /// Compares through GetUserDroppedObject so placeholders never match the requested control.
        /// </summary>
        public override void ActivateControl(FrameworkElement control)
        {
            foreach (FrameworkElement element in carouselPresenter.Items)
            {
                if (GetUserDroppedObject(element) == control)
                {
                    carouselPresenter.SelectedItem = element;
                }
            }
        }

        public override string GetObjectFriendlyName
        {
            get
            {
                return BoardUtilities.Globalization.Localize.Me("Carousel Container");
            }
        }

        /// <summary>
        /// Maximizes only on a left double-click on the viewbox whose presenter shows the currently
        /// selected item.
        /// </summary>
        private void Viewbox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount >= 2 && e.LeftButton == MouseButtonState.Pressed && sender is Viewbox && ((Viewbox)sender).Tag is ContentPresenter && carouselPresenter.SelectedItem != null && ((ContentPresenter)((Viewbox)sender).Tag).Content == carouselPresenter.SelectedItem)
            {
                Maximize(carouselPresenter.SelectedIndex);
            }
        }

        /// <summary>
        /// Each item is selected in turn with a forced layout and event pump so its visuals exist
        /// before its own printing setup runs; the first item is reselected at the end.
        /// </summary>
        public override void InitializeContentForPrinting()
        {
            foreach (FrameworkElement element in carouselPresenter.Items)
            {
                carouselPresenter.SelectedItem = element;
                carouselPresenter.UpdateLayout();
                BoardContext.DoEvents();

                FrameworkElement control = GetUserDroppedObject(element);
                if (control is IBoardInitializeForPrinting)
                {
                    ((IBoardInitializeForPrinting)control).InitializeContentForPrinting();
                }
            }
            if (carouselPresenter.Items.Count > 0)
            {
                carouselPresenter.SelectedIndex = 0;
            }
        }



        /// <summary>
        /// Removes the handlers added in the constructor and OnControlAdded before the base
        /// disposes.
        /// </summary>
        public override void Dispose()
        {
            ConfigurationProperties.PropertyChanged -= ConfigurationPropertiesPropertyChanged;
            SizeChanged -= CarouselControl_SizeChanged;
            ControlList.CollectionChanged -= ControlList_CollectionChanged;
            foreach (FrameworkElement lel in ControlList)
            {
                if (lel is BoardToolboxControl)
                {
                    ((BoardToolboxControl)GetUserDroppedObject(lel)).PreviewMouseDoubleClick -= new MouseButtonEventHandler(BoardBookControl_PreviewMouseDoubleClick);
                }
            }
            base.Dispose();
        }

        protected override FrameworkElement GetPlaceHolder()
        {
            return placeHolder;
        }

        /// <summary>
        /// Steps one line left, and only when there is more than one item and scrolling is ready.
        /// </summary>
        public void MoveToNext()
        {
            if (ControlList.Count > 1 && this.carouselPresenter.ScrollInfo != null)
            {
                this.carouselPresenter.ScrollInfo.LineLeft();
            }
        }
    }
}
