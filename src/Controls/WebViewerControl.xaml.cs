/*
 * Shows a web page in a BoardWebBrowser named _WebViewer, taking the address from the caption and,
 * when a layout is bound, appending the value that layout evaluates to. DisplayLayoutResult reads
 * TextToDisplay, which works out the address and shows or hides the browser as it goes, and then
 * navigates; when the page completes, IsLayoutRendered becomes true. A change to Caption, or to
 * the configuration object itself, reaches Generic_PropertyChanged through two subscriptions and
 * runs that path again. Printing, image generation and disposal are passed on to the browser. The
 * ribbon and window panels are built once and then cached.
 */
using BoardUtilities;
using Procedures;
using BoardClientLibrary;
using BoardToolbox.Controls;
using BoardSharedStructures;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BoardUILibrary;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
    public partial class WebViewerControl : BoardValueControl, IImageGenerator, INotCompatibleWithContainsers
    {
        public override void PrepareForPrinting()
        {
            base.PrepareForPrinting();
            // Suppresses script errors in the hosted browser while the page is printed.
            _WebViewer.PrepareForPrinting();
        }

        public override void PrintingCompleted()
        {
            base.PrintingCompleted();
            _WebViewer.PrintingCompleted();
        }

        private BoardConfigurationControlCollection _ribbonConfigurationControls;

        [System.Xml.Serialization.XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool IsLayoutRendered
        {
            get
            {
                return base.IsLayoutRendered;
            }
            set
            {
                // Setting true counts only once the browser yields an image; when it does not, the
                // flag stays as it was. Setting false always passes through.
                if (value)
                {
                    if (_WebViewer.GenerateImage(0, 0) != null)
                    {
                        base.IsLayoutRendered = true;
                    }
                }
                else
                {
                    base.IsLayoutRendered = value;
                }
            }
        }

        private BoardConfigurationControlCollection _windowConfigurationControls;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WebViewerControlConfigurationProperties WebViewerConfigurationProperties
        {
            get
            {
                // The cast throws if ConfigurationProperties holds any other type.
                return (WebViewerControlConfigurationProperties)ConfigurationProperties;
            }
            set
            {
                ConfigurationProperties = value;
                NotifyPropertyChanged("WebViewerConfigurationProperties");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override ControlConfigurationProperties ConfigurationProperties
        {
            get
            {
                return base.ConfigurationProperties;
            }
            set
            {
                // The setter expects the current properties to be non-null, because it unhooks
                // from them before replacing them.
                base.ConfigurationProperties.PropertyChanged -= Generic_PropertyChanged;

                base.ConfigurationProperties = value;

                // Hooking the new object lets its Caption changes trigger a redisplay. Raising
                // "ConfigurationProperties" below also triggers one through this control's own
                // PropertyChanged.
                base.ConfigurationProperties.PropertyChanged += Generic_PropertyChanged;

                NotifyPropertyChanged("ConfigurationProperties");
                NotifyPropertyChanged("WebViewerConfigurationProperties");
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get
            {
                // Built on the first read and cached, so later changes to the base list are not
                // seen.
                if (_ribbonConfigurationControls == null)
                {
                    _ribbonConfigurationControls = new BoardConfigurationControlCollection();
                    _ribbonConfigurationControls.Add(new WebViewerAppearenceConfiguration());
                    // Each entry must be a FrameworkElement. The panel keeps a new
                    // BorderBrushConfiguration or Dimensions for each matching base entry, in base
                    // order, and drops entries of any other type.
                    foreach (BoardSharedStructures.BoardBaseClasses.IConfigurationControl cont in base.RibbonConfigurationControls)
                    {
                        FrameworkElement element = (FrameworkElement)cont;
                        if (element is BorderBrushConfiguration)
                        {
                            _ribbonConfigurationControls.Add(new BoardToolbox.Controls.BorderBrushConfiguration());
                        }
                        if (element is Dimensions)
                        {
                            _ribbonConfigurationControls.Add(new Dimensions());
                        }
                    }
                }
                return _ribbonConfigurationControls;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                if (_windowConfigurationControls == null)
                {
                    // Starts with the extended appearance panel, then adds a new border, extended
                    // tooltip or dimensions panel for each matching base entry, in the base's
                    // order.
                    _windowConfigurationControls = new BoardConfigurationControlCollection();
                    _windowConfigurationControls.Add(new BoardToolbox.WebViewerExtendedAppearenceConfiguration());
                    foreach (BoardSharedStructures.BoardBaseClasses.IConfigurationControl cont in base.WindowConfigurationControls)
                    {
                        FrameworkElement element = (FrameworkElement)cont;
                        if (element is BorderBrushConfiguration)
                        {
                            _windowConfigurationControls.Add(new BoardToolbox.Controls.BorderBrushConfiguration());
                        }
                        if (element is ControlExtendedToolTip)
                        {
                            _windowConfigurationControls.Add(new BoardToolbox.ControlExtendedToolTip());
                        }
                        if (element is Dimensions)
                        {
                            _windowConfigurationControls.Add(new Dimensions());
                        }
                    }
                }
                return _windowConfigurationControls;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string TextToDisplay
        {
            get
            {
                // Before the control has loaded, the browser is hidden and no address is produced.
                if (!IsLoaded)
                {
                    if (_WebViewer != null)
                    {
                        _WebViewer.Visibility = Visibility.Hidden;
                    }
                    return null;
                }
                // The address starts as the caption. For example, a caption of "report?id=" and a
                // layout value of "42" give "report?id=42".
                string textToDisplay = WebViewerConfigurationProperties.Caption;

                if (Layout != null)
                {
                    try
                    {
                        // When a layout is bound but there is no result yet, or the layout yields
                        // null, the browser is hidden and null is returned.
                        if (Result == null)
                        {
                            _WebViewer.Visibility = Visibility.Hidden;
                            return null;
                        }
                        string layoutResult = LayoutUtilities.GetValueToDisplay(Layout, Result, ValueToDisplayEnum.None);
                        if (layoutResult == null)
                        {
                            _WebViewer.Visibility = Visibility.Hidden;
                            return layoutResult;
                        }
                        else
                        {
                            _WebViewer.Visibility = Visibility.Visible;
                        }

                        textToDisplay += layoutResult;
                    }
                    catch (Exception)
                    {
                    }
                }

                // The browser is visible exactly when the address is non-empty.
                if (String.IsNullOrEmpty(textToDisplay))
                {
                    _WebViewer.Visibility = Visibility.Hidden;
                }
                else
                {
                    _WebViewer.Visibility = Visibility.Visible;
                }

                // The finished address goes through Utils.ParseFilePath before it is returned.
                textToDisplay = Utils.ParseFilePath(textToDisplay, null);
                return textToDisplay;
            }
            set
            {
                // The value is ignored; setting only tells bindings to read the getter again.
                NotifyPropertyChanged("TextToDisplay");
            }
        }

        public WebViewerControl()
        {
            // Set before InitializeComponent so that XAML bindings find the web-viewer properties.
            // The control's own PropertyChanged is hooked only afterwards, so this first
            // assignment does not trigger a redisplay.
            ConfigurationProperties = new WebViewerControlConfigurationProperties();
            InitializeComponent();
            this.PropertyChanged += Generic_PropertyChanged;
            Loaded += WebViewerControl_Loaded;
        }

        public override BoardSharedStructures.Layout GetDefaultLayout()
        {
            // With no owner screen, the layout is created with a null database.
            return new BoardSharedStructures.WebControlLayout(this.OwnerScreenObj == null ? null : this.OwnerScreenObj.DefaultDatabase);
        }

        void WebViewerControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes so that the first display happens on the first load only.
            Loaded -= WebViewerControl_Loaded;
            DisplayLayoutResult();
        }

        public override void Accept(IBoardToolboxVisitor visitor)
        {
            visitor.Visit(this);
        }

        void Generic_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Serves both this control's PropertyChanged and the configuration object's
            // PropertyChanged. Any other property name is ignored.
            if (e.PropertyName == "Caption" || e.PropertyName == "ConfigurationProperties")
            {
                DisplayLayoutResult();
            }
        }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);

            // A completed page marks the layout as rendered, through the image check in
            // IsLayoutRendered.
            _WebViewer.PageRenderedCompleted += _WebViewer_PageRenderedCompleted;

            // The URI label and the option button follow the edit-mode binding, so they show only
            // when that binding allows.
            UriLabel.SetBinding(System.Windows.Controls.Label.VisibilityProperty, EditModeMenuItemBinding);
            optionButton.SetBinding(TransparentImageButton.VisibilityProperty, EditModeMenuItemBinding);
        }

        void _WebViewer_PageRenderedCompleted(object sender, RoutedEventArgs e)
        {
            IsLayoutRendered = true;
        }

        protected override void DisplayLayoutResult()
        {
            // Bindings are refreshed before the address is read. Each read of TextToDisplay
            // recomputes the address and the browser's visibility.
            NotifyPropertyChanged("TextToDisplay");
            
            if (!string.IsNullOrEmpty(TextToDisplay))
            {
                _WebViewer.Source = TextToDisplay;
            }
            else
            {
                // With no address there is nothing to load. The base flag is set directly, which
                // skips the image check.
                base.IsLayoutRendered = true;
            }
        }

        private void OptionButton_Click(object sender, RoutedEventArgs e)
        {
            if (ContextMenu != null)
            {
                ContextMenu.IsOpen = true;
            }
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            // Every right-button release is marked handled without calling the base, so the event
            // stops here for handlers that skip handled events.
            e.Handled = true;
        }

        #region Implementation of IDisposable

        public override void Dispose()
        {
            // Both subscriptions to Generic_PropertyChanged are removed before the browser is
            // disposed, so late notifications do not reach a torn-down browser.
            this.PropertyChanged -= Generic_PropertyChanged;
            this.ConfigurationProperties.PropertyChanged -= Generic_PropertyChanged;
            _WebViewer.PageRenderedCompleted -= _WebViewer_PageRenderedCompleted;
            _WebViewer.Dispose();
            base.Dispose();
        }

        #endregion

        public override string ToString()
        {
            var baseCaption = " - Viewer";
            if (Layout != null)
            {
                // For example, a layout titled "Sales" gives "Sales - Viewer". An empty title
                // gives just " - Viewer".
                return Layout.CoreLayout.Title != null && Layout.CoreLayout.Title != "" ? Layout.CoreLayout.Title + baseCaption : baseCaption;
            }
            // With no layout, the caption is used instead, or the localized word "Empty" when the
            // caption is null or empty.
            return WebViewerConfigurationProperties.Caption != null && WebViewerConfigurationProperties.Caption != "" ? WebViewerConfigurationProperties.Caption + baseCaption : BoardUtilities.Globalization.Localize.Me("Empty") + baseCaption;
        }

        public override string GetObjectFriendlyName
        {
            get { return Localize.Me("Viewer"); }
        }

        #region Implementation of IImageGenerator

        public ImageSource GenerateImage(double dpix, double dpiy)
        {
            return _WebViewer.GenerateImage(dpix, dpiy);
        }

        /// <summary>
        /// Left empty, so background changes routed here do not alter this control.
        /// </summary>
        protected override void SetMainBackground(System.Windows.Media.Brush background)
        {
        }

        #endregion
    }
}
