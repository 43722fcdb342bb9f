/*
 * A visitor that sets iOS mobile default fonts on the controls it is given. Selector controls get
 * 15-point Segoe UI for their main, list and summary text. Both data-view grid types go through
 * one helper that sets a 17-point font. Every other Visit overload is empty, so those controls
 * keep their current settings.
 */
using BoardToolbox.Controls;
using System.Windows.Media;
using BoardSharedStructures;
using DravaBex.Controls;

namespace BoardToolbox
{
    public class iOSMobileDefaultsVisitor : IBoardToolboxVisitor
    {
        /// <summary>
        /// Overwrites all three font sizes and families, replacing any values set earlier. A new
        /// FontFamily is built for each property.
        /// </summary>
        public void Visit(SelectorControl selectorControl)
        {         
              selectorControl.SelectorConfigurationProperties.FontSize = 15;
              selectorControl.SelectorConfigurationProperties.ListFontSize = 15;
              selectorControl.SelectorConfigurationProperties.SummaryFontSize = 15;
              selectorControl.SelectorConfigurationProperties.FontFamily = new FontFamily("Segoe UI");
              selectorControl.SelectorConfigurationProperties.ListFontFamily = new FontFamily("Segoe UI");
              selectorControl.SelectorConfigurationProperties.SummaryFontFamily = new FontFamily("Segoe UI");
        }

        public void Visit(ChartControl chartControl)
        {
           
        }

        /// <summary>
        /// Shared by both grid overloads, so each grid type must implement IiOSDataView for the
        /// calls below to compile; only the font size is changed.
        /// </summary>
        private void VisitDataView(IiOSDataView dataView)
        {
            dataView.DataViewConfigurationProperties.FontSize = 17;
        }

        public void Visit(DataViewAbstractControl gridControl)
        {
            // Sets this data view to 17 points through the shared helper.
            VisitDataView(gridControl);
        }

        public void Visit(Controls.DXGrid.DXGridControl gridControl)
        {
            // Uses the same 17-point default as DataViewAbstractControl.
            VisitDataView(gridControl);
        }

        /// <summary>
        /// The chart, cockpit, heatmap and treemap overloads from here on change nothing.
        /// </summary>
        public void Visit(BubbleChart3DControl bubbleChart)
        {
           
        }

        public void Visit(CockpitControl cockpitControl)
        {
           
        }

        public void Visit(HeatmapControl heatmapControl)
        {
           
        }

        public void Visit(TreemapControl treemapControl)
        {
            
        }

        /// <summary>
        /// Buttons, labels, web viewers, navigation, pagers, RTF, calendar, time bar, map and the
        /// new chart keep their settings.
        /// </summary>
        public void Visit(ButtonControl buttonControl)
        {
            
        }

        public void Visit(LabelControl labelControl)
        {
          
        }

        public void Visit(WebViewerControl webViewerControl)
        {
            
        }

        public void Visit(NavigationControl navigationControl)
        {
           
        }

        public void Visit(AbstractPagerControl abstractPagerControl)
        {
           
        }

        public void Visit(RtfControl rtfControl)
        {
           
        }

        public void Visit(CalendarControl calendarControl)
        {
            
        }

        public void Visit(TimeBarControl timeBarControl)
        {
            
        }

        public void Visit(MapControl mapControl)
        {
            
        }

        public void Visit(NewChartControl newChartControl)
        {
           
        }

        /// <summary>
        /// Book, preview and uniform panels and the carousel are left as they are.
        /// </summary>
        public void Visit(BoardBookControl control)
        {
           
        }

        public void Visit(BoardPreviewPanel control)
        {
           
        }

        public void Visit(BoardUniformPanel control)
        {
           
        }

        public void Visit(CarouselControl control)
        {
            
        }

        /// <summary>
        /// The tab, expander, tile-view, transition and trellis containers are not changed, and
        /// this visitor does not apply defaults to their children itself.
        /// </summary>
        public void Visit(BoardTabControl control)
        {
          
        }


        public void Visit(BoardExpanderContainer control)
        {
           
        }


        public void Visit(TileViewContainer control)
        {
           
        }

        public void Visit(TransitionContainerControl control)
        {
            
        }

        public void Visit(TrellisControl control)
        {
            
        }
    }
}
