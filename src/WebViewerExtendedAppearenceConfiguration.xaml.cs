/*
 * Window panel that edits the caption and tooltip of every control currently in ReferenceObjs at
 * once. Each getter returns the value all relevant controls share, or an empty string when they
 * differ; each setter writes the value to all of them. When ReferenceObjs changes, both properties
 * are re-announced so that bindings read them again.
 */
using System.ComponentModel;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardSharedStructures.BoardBaseClasses;
using BoardToolbox.Controls;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardToolbox
{
    /// <summary>
    /// Interaction logic for WebViewerExtendedAppearenceConfiguration.xaml
    /// </summary>
    public partial class WebViewerExtendedAppearenceConfiguration : BoardWindowsConfigurationControl
    {
        public string Caption
        {
            get
            {
                // When no web viewer is selected, the getter returns an empty string.
                var caption = "";
                bool isMultiTab = true;

                // The foreach casts each element, so every entry in ReferenceObjs must be a
                // BoardBaseControl. Entries that are not WebViewerControl are skipped.
                foreach (BoardBaseControl item in ReferenceObjs)
                {
                    if (item is WebViewerControl)
                    {
                        WebViewerControl webViewer = (WebViewerControl)item;
                        // The first viewer sets the reference caption, and any later one that
                        // differs gives an empty string. For example, "a", "a" gives "a", while
                        // "a", "b" gives "".
                        if (isMultiTab)
                        {
                            caption = webViewer.WebViewerConfigurationProperties.Caption;
                            isMultiTab = false;
                        }
                        else if (webViewer.WebViewerConfigurationProperties.Caption != caption)
                        {
                            return string.Empty;
                        }
                    }
                }
                return caption;
            }
            set
            {
                // Only web viewers receive the caption; other selected controls are left alone.
                foreach (BoardBaseControl item in ReferenceObjs)
                {
                    if (item is WebViewerControl)
                    {
                        WebViewerControl webViewer = (WebViewerControl)item;
                        webViewer.WebViewerConfigurationProperties.Caption = value;
                    }
                }
            }
        }

        public string ToolTipText
        {
            get
            {
                var tooltip = "";
                bool isMultiTab = true;

                // Unlike Caption, this compares the tooltip of every selected control, not only
                // web viewers.
                foreach (BoardBaseControl item in ReferenceObjs)
                {
                    if (isMultiTab)
                    {
                        tooltip = item.ConfigurationProperties.ToolTip;
                        isMultiTab = false;
                    }
                    else if (item.ConfigurationProperties.ToolTip != tooltip)
                    {
                        return string.Empty;
                    }
                }
                return tooltip;
            }
            set
            {
                // Writes the tooltip to every selected control.
                foreach (BoardBaseControl item in ReferenceObjs)
                {
                    item.ConfigurationProperties.ToolTip = value;
                }
            }
        }

        public WebViewerExtendedAppearenceConfiguration()
        {
            GroupName = Localize.Me("Appearence");
            // Subscribed before InitializeComponent, so a ReferenceObjs change raised during setup
            // already refreshes both properties.
            PropertyChanged += WebViewerExtendedAppearenceConfiguration_PropertyChanged;
            InitializeComponent();
        }

        void WebViewerExtendedAppearenceConfiguration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ReferenceObjs")
            {
                NotifyPropertyChanged("Caption");
                NotifyPropertyChanged("ToolTipText");
            }
        }
    }
}
