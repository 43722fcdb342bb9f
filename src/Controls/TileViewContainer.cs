/*
 * A reorderable container that shows each dropped control as a tile in tileViewControl, wrapping
 * it in a TileViewElement with a numbered header. ControlList is bound as the tile view's item
 * source, and the tile size is recomputed from ItemsPerRow, ItemsPerCol and the container size
 * whenever the render size or either setting changes. Double-click handlers on the wrapped
 * controls record the last control clicked; GetInnerControl hands it out once and then clears it.
 * DetachCommands minimizes the selected tile and remembers it, and a later AttachCommands
 * maximizes that tile again.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BoardClientLibrary;
using BoardCapsuleManager;
using BoardSharedStructures;
using BoardServerInterface;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;
using BoardBaseClasses;

#endregion

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaktionslogik für TileViewContainer.xaml
    /// </summary>
    public partial class TileViewContainer: BoardReorderContainerControl, IBoardGenericWrapperControl, IBoardSlideShowControl, IHasCommandBindings
    {
        #region Members
        /// <summary>
        /// Set by the double-click preview handler and cleared by GetInnerControl on every call, so
        /// it only holds a control between a double-click and the next GetInnerControl.
        /// </summary>
        private BoardToolboxControl m_selectedControl;
	    private BoardConfigurationControlCollection _ribbonConfigurationControls;
        private BoardConfigurationControlCollection _windowConfigurationControls;

        /// <summary>
        /// The tile that was maximized when DetachCommands ran; AttachCommands maximizes it again
        /// and clears it, so it is restored only once.
        /// </summary>
        TileViewElement _maximizedElement;
        #endregion

        #region Initialization
        public TileViewContainer()
        {
            // Assigned before InitializeComponent, so the typed
            // TileviewContainerConfigurationProperties getter finds an object of the right type
            // and does not have to convert it.
            ConfigurationProperties = new TileviewContainerConfigurationProperties();
            InitializeComponent();
            // The tiles follow ControlList. The binding goes on ItemsControl's property, which the
            // tile view's own ItemsSource hides.
            tileViewControl.SetBinding(ItemsControl.ItemsSourceProperty, new System.Windows.Data.Binding("ControlList") { Source = this });
            // The watermark's visibility is set once here and again on every size change through
            // TileViewContainer_SizeChanged.
            SetPlaceHolderVisibility(watermark);
            SizeChanged += TileViewContainer_SizeChanged;
        }

	    public override void Accept(IBoardToolboxVisitor visitor)
	    {
		    visitor.Visit(this);
	    }

	    void TileViewContainer_SizeChanged(object sender, SizeChangedEventArgs e)
	    {
		    SetPlaceHolderVisibility(watermark);
	    }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
		    get
		    {
			    // Built on the first get and cached. The three tile-specific configurators are
			    // added before the base collection, so they come first.
			    if (_ribbonConfigurationControls == null)
			    {
				    _ribbonConfigurationControls = new BoardConfigurationControlCollection();
				    _ribbonConfigurationControls.Add(new TileViewContainerCoreSettingsConfigurator());
				    _ribbonConfigurationControls.Add(new FontConfiguration());
				    _ribbonConfigurationControls.Add(new HeaderBrushConfiguration());
				    _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls); 
			    }
			    return _ribbonConfigurationControls;
		    }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                // Same as the ribbon list, but SlideShowConfigurator is appended after the base
                // configurators, so it is the last entry.
                if (_windowConfigurationControls == null)
                {
                    _windowConfigurationControls = new BoardConfigurationControlCollection();
                    _windowConfigurationControls.Add(new TileViewContainerCoreSettingsConfigurator());
                    _windowConfigurationControls.Add(new FontConfiguration());
                    _windowConfigurationControls.Add(new HeaderBrushConfiguration());
                    _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                    _windowConfigurationControls.Add(new SlideShowConfigurator());
                }
                return _windowConfigurationControls;
            }
        }

        #region Configuration and Configurators

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TileviewContainerConfigurationProperties TileviewContainerConfigurationProperties
        {
	        get
	        {
		        // If ConfigurationProperties holds an object of another type, its values are
		        // shallow-copied into a new typed instance that replaces it. The cast below then
		        // always succeeds, and the replacement raises a ConfigurationProperties change
		        // notification.
		        if (!(ConfigurationProperties is TileviewContainerConfigurationProperties))
		        {
			        TileviewContainerConfigurationProperties p = new TileviewContainerConfigurationProperties();
			        Utils.ShallowCloneToAnotherObject(ConfigurationProperties, p);
			        ConfigurationProperties = p;
		        }

		        return (TileviewContainerConfigurationProperties) ConfigurationProperties;
	        }

	        set
	        {
		        ConfigurationProperties = value;
		        NotifyPropertyChanged("TileviewContainerConfigurationProperties");
	        }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override ControlConfigurationProperties ConfigurationProperties
	    {
	        get { return base.ConfigurationProperties; }
	        set
	        {
	            // Sets the base value and then announces the change under this property's name.
	            base.ConfigurationProperties = value;
	            NotifyPropertyChanged("ConfigurationProperties");
	        }
	    }
        #endregion

        protected override void OnControlAdded(IList addedControls, int startingIndex)
        {
            base.OnControlAdded(addedControls, startingIndex);

            FrameworkElement tooltipControl;

            // Every added element goes through GetUserDroppedObject, so it must be a
            // TileViewElement, and its content is cast to BoardBaseControl to hook the
            // double-click handler.
            foreach (FrameworkElement addedControl in addedControls)
            {
                tooltipControl = GetUserDroppedObject(addedControl);
                if (tooltipControl != null)
                    ((BoardBaseControl)tooltipControl).PreviewMouseDoubleClick += BoardBookControl_PreviewMouseDoubleClick;
            }
        }

        // Remembers the control that was double-clicked
        void BoardBookControl_PreviewMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_selectedControl = (BoardToolboxControl)sender;
            // The handler only records the sender and leaves the event unhandled, so the
            // double-click keeps routing to other handlers.
            e.Handled = false;
        }

        // Returns the inner control of the last double-clicked control
        public IBoardToolboxControl GetInnerControl()
        {
            // The finally block clears the stored control after the return value has been
            // computed. A second call without a new double-click therefore returns null.
            try
            {
                // A wrapper control is asked for its own inner control; any other control is
                // returned as it is.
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

        protected override void ConfigurationPropertiesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ConfigurationPropertiesPropertyChanged(sender, e);
            // Only the two grid settings change the layout; other setting changes go only to the
            // base handler.
            if (e.PropertyName == "ItemsPerRow" || e.PropertyName == "ItemsPerCol")
                SetItemSize();
        }

        public Visibility ControlVisibility
        {
            get
            {
                // Collapsed only when the placeholder is Hidden; any other placeholder state gives
                // Visible. The change is announced by TileViewContainer_PropertyChanged.
                if (PlaceholderVisibility == Visibility.Hidden)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        /// <summary>
        /// Width is divided by ItemsPerCol and height by ItemsPerRow, each after subtracting a
        /// margin of 15 per gap. Height also loses a 20-unit header per row. For example, with
        /// 600x500 and 3x3: width (600-60)/3 = 180 and height (500-60-60)/3 ≈ 126.7.
        /// </summary>
        private void SetItemSize()
        {
            double marginX = 15;
            double marginY = 25;
            double tabHeaderHeight = 20;
            double xSpace = 0;
            // Integer division: with 3 per row, 6 items give 2, so 25 units of width are reserved;
            // 5 items give 1, so nothing is reserved.
            if (tileViewControl.ItemsSource != null && tileViewControl.ItemsSource.Count / TileviewContainerConfigurationProperties.ItemsPerRow > 1)
                xSpace = marginY;
            int itemsPerRow = TileviewContainerConfigurationProperties.ItemsPerRow;
            int itemsPerCol = TileviewContainerConfigurationProperties.ItemsPerCol;
            // An unset Width or Height is NaN, so the rendered size is used instead.
            double width = (Double.IsNaN(Width)) ? this.ActualWidth : Width;
            double height = (Double.IsNaN(Height)) ? this.ActualHeight : Height;
            tileViewControl.ItemWidth = (width - (marginX * (itemsPerCol + 1)) - xSpace) / itemsPerCol;
            tileViewControl.ItemHeight = (height - ((marginX * (itemsPerRow + 1)) + (tabHeaderHeight * itemsPerRow))) / itemsPerRow;
        }

        public override string GetObjectFriendlyName { get { return Localize.Me("TileView Container"); } }

        private void CloseTab_Clicked(object sender, RoutedEventArgs e)
        {
            // Only acts when the click came from a tile. After the user confirms, the tile's
            // wrapped content is removed through RemoveControl.
            if (e.OriginalSource is TileViewElement)
            {
                TileViewElement tabItem = e.OriginalSource as TileViewElement;
                if (BoardMessageBox.Show(
                    String.Format(Localize.Me("Do you really want to remove the tab '{0}'?"), tabItem.Header.ToString()),
                    Localize.Me("Remove Tab"), MessageBoxButton.YesNo, false) == MessageBoxResult.Yes)
                {
                    RemoveControl(GetUserDroppedObject(tabItem));
                }
            }
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Runs after the base has handled the new size, so the tiles always follow the current
            // render size.
            SetItemSize();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Subscribed here and removed again in Dispose.
            PropertyChanged += TileViewContainer_PropertyChanged;
        }

        void TileViewContainer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "PlaceholderVisibility")
            {
                NotifyPropertyChanged("ControlVisibility");
            }
        }

        public override void Dispose()
        {
            tileViewControl.Dispose();
            // Unhooks the double-click handler from the wrapped content of every remaining tile
            // before the base is disposed.
            foreach (FrameworkElement element in ControlList)
            {
                ((BoardToolboxControl) GetUserDroppedObject(element)).PreviewMouseDoubleClick -= BoardBookControl_PreviewMouseDoubleClick;
            }
            PropertyChanged -= TileViewContainer_PropertyChanged;
            SizeChanged -= TileViewContainer_SizeChanged;
            base.Dispose();
        }

        #endregion  

        #region Overrides

        protected override void AddElementToControlList(FrameworkElement element, Point dropPosition)
        {
            // The header number is the tile count before the add plus one, so with two existing
            // tiles the new header is the localized "Tab" followed by 3.
            IList list = GetControlList();
            list.Add(new TileViewElement()
                         {
                             Content = element,
                             Header = Localize.Me("Tab") + (list.Count + 1)
                         });
        }

        protected override FrameworkElement GetPlaceHolder()
        {
            return watermark;
        }

        public override FrameworkElement GetUserDroppedObject(FrameworkElement element)
        {
            // Throws if the element is not a TileViewElement; the result is whatever the tile
            // holds as Content.
            return (FrameworkElement)((TileViewElement)element).Content;
        }

        protected override void OnControlRemoved(IList removedControls, int startingIndex)
        {
            base.OnControlRemoved(removedControls, startingIndex);
            foreach (Control control in removedControls)
            {
                control.PreviewMouseDoubleClick -= BoardBookControl_PreviewMouseDoubleClick;
            }
        }


        #endregion

        #region Methods
        public override void ActivateControl(FrameworkElement control)
        {
            tileViewControl.ActivateControl(control);
        }

        public override void InitializeContentForPrinting()
        {
			tileViewControl.InitializeContentForPrinting();
        }

        public void MoveToNext()
        {
            tileViewControl.MoveNext();
        }

        public override void AttachCommands()
        {
            base.AttachCommands();

            // Restores the tile remembered by DetachCommands, after the base has attached its
            // commands.
            if (_maximizedElement != null)
            {
                tileViewControl.Maximize(_maximizedElement);
                _maximizedElement = null;
            }
        }

        public override void DetachCommands()
        {
            // Only a selected tile is remembered and minimized. When none is selected,
            // _maximizedElement keeps its current value.
            if (tileViewControl.SelectedTileViewElement != null)
            {
                _maximizedElement = tileViewControl.SelectedTileViewElement;
                tileViewControl.Minimize();
            }
        }

        public override List<string> GetStringsForTranslation()
        {
            var strings = new List<string>();

            // Tile headers come first, followed by the base strings. Items that are not
            // HeaderedContentControl are skipped.
            strings.AddRange(
                tileViewControl.Items
                               .OfType<HeaderedContentControl>()
                               .Select(tab => tab.Header.ToString())
                               .ToList()
                );
            strings.AddRange(base.GetStringsForTranslation());

            return strings;
        }
        #endregion
	}
}
