/*
 * Converts the controls of one designer screen into iOS control descriptions and adds them to an
 * iOSScreenItem, acting as a visitor built on AbstractiOSVisitor. MapScreenItem stores the target
 * item and starts the traversal through VisitScreen, which dispatches to the Visit overloads. Each
 * overload creates a fresh iOS object and passes it down a chain of shared helpers: base, then
 * layout, then clickable or drill. These helpers register the object on the screen and copy
 * geometry, brushes, layout metadata and actions. The overload then sets its type-specific
 * properties. Many control types have empty overloads and produce no iOS control at all.
 */
using System.Linq;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardToolbox.Controls;
using BoardToolbox.Controls.DXGrid;
using BoardUtilities;
using DravaBex.Controls;

namespace BoardToolbox
{
    public class iOSMapperVisitor : AbstractiOSVisitor
    {
        /// <summary>
        /// Passed together with the media getter and the selected host to ToiOSBrush whenever a
        /// brush is converted.
        /// </summary>
        private readonly string _capsulePath;
        private readonly ImageCacheDownloader.GetMediaFunction _getMediaFunction;
        /// <summary>
        /// The target of the current mapping, overwritten by each MapScreenItem call. The helpers
        /// dereference it, so a Visit before MapScreenItem fails.
        /// </summary>
        private iOSScreenItem _iOSScreenItem;

        public iOSMapperVisitor(string capsulePath, Screen screen, ImageCacheDownloader.GetMediaFunction getMediaFunction)
            : base(screen)
        {
            _capsulePath = capsulePath;
            _getMediaFunction = getMediaFunction;
        }

        public void MapScreenItem(iOSScreenItem iOSScreenItem)
        {
            _iOSScreenItem = iOSScreenItem;

            VisitScreen();
        }

        /// <summary>
        /// Shared first step for every mapped control. The object joins the screen's Controls
        /// before its properties are filled, and the callers keep setting properties on that same
        /// instance afterwards.
        /// </summary>
        private void VisitBoardToolboxControl(BoardToolboxControl control, iOSControl iOSControl)
        {
            _iOSScreenItem.Screen.Controls.Add(iOSControl);

            // The designer's configuration is stored in the per-ID metadata entry, separately from
            // the iOS object.
            _iOSScreenItem.GetControlMetadata(control.ID).ConfigurationProperties = control.ConfigurationProperties;

            // Basic control's properties 
            iOSControl.ID = control.ID;
            // Size comes from the configuration, while position comes from the control itself.
            iOSControl.Width = control.ConfigurationProperties.Width;
            iOSControl.Height = control.ConfigurationProperties.Height;
            iOSControl.Left = control.Left;
            iOSControl.Top = control.Top;

            //background and border
            iOSControl.Background = BoardBrush.ToiOSBrush(control.ConfigurationProperties.Background, _capsulePath,
            _getMediaFunction, BoardContext.Current.SelectedHost);
            iOSControl.BorderBrush = BoardBrush.ToiOSBrush(control.ConfigurationProperties.BorderBrush, _capsulePath,
                _getMediaFunction, BoardContext.Current.SelectedHost);
            // Fixed at one unit on every side, in left,top,right,bottom string form; the label
            // overload replaces it with the configured thickness.
            iOSControl.BorderThickness = "1,1,1,1";
        }

        /// <summary>
        /// Adds layout information on top of the base mapping. Layout and proxy layout go into the
        /// metadata only when the layout can execute.
        /// </summary>
        private void VisitBoardToolboxControlWithLayout(BoardToolboxControlWithLayout control, iOSControl iOSControl)
        {
            VisitBoardToolboxControl(control, iOSControl);

            iOSControl.CanExecuteLayout = control.CanExecute();
            if (iOSControl.CanExecuteLayout)
            {
                var metadata = _iOSScreenItem.GetControlMetadata(control.ID);
                metadata.Layout = control.Layout;
                metadata.ProxyLayout = control.GetLayoutToAddToLayoutProxy();
            }
            // With no layout, Database stays null.
            iOSControl.Database = control.Layout == null ? null : control.Layout.CoreLayout.DatabaseName;
            // The layout is only dereferenced when IsMasterLayout is true. A master layout whose
            // blocks all disallow changes, including one with no blocks at all, gives true; one
            // changeable block gives false.
            iOSControl.IsMaster = control.IsMasterLayout && control.Layout.CoreLayout.Blocks.All(b => !b.Value.AllowChanges);
        }

        /// <summary>
        /// Action mapping for buttons and labels. The checks run in order refresh, screen,
        /// procedure, and the first match wins; if none matches, ActionType keeps its default.
        /// </summary>
        private void VisitBoardClickableControl(BoardClickableControl control, iOSValueControl iOSControl)
        {
            VisitBoardToolboxControlWithLayout(control, iOSControl);

            var configuration = control.GetConfigurationProperties();

            if (configuration.IsActionRefresh)
            {
                iOSControl.ActionType = ButtonActionType.Refresh;
                return;
            }

            if (configuration.IsActionScreen)
            {
                iOSControl.ActionType = ButtonActionType.GotoScreen;

                iOSControl.GoToScreenID = configuration.Screen;
                // Tells the target screen whether to take over the current selection settings.
                iOSControl.PropagateSelect = configuration.PropagateSelect;

                return;
            }

            if (configuration.IsActionProcedure)
            {
                // We need to configure the procedure
                iOSControl.ActionType = ButtonActionType.Procedure;
                iOSControl.CoreProcedure = configuration.CoreProcedure;
                return;
            }
        }

        /// <summary>
        /// Adds a drill target for charts, grids and image-mapped controls. It is skipped when
        /// there is no go-to-screen drill or when any block allows changes, which is the same block
        /// test that IsMaster uses.
        /// </summary>
        public void VisitDrillControl(BoardToolboxControlWithLayout control, iOSDrillableControl iOSControl)
        {
            VisitBoardToolboxControlWithLayout(control, iOSControl);

            if (!control.HasGoToScreenDrill() || control.Layout.CoreLayout.Blocks.Any(b => b.Value.AllowChanges))
                return;

            //Assumes there is one and only one goToScreenDrill action in the configuration
            iOSControl.DrillToScreenID = (control.Layout.DrillDownActions[0] as GotoScreenDrillDownAction).ScreenGuid;
        }

        /// <summary>
        /// Maps a chart by copying its configuration one property at a time. Every colour passes
        /// through MobileBrushToHtmlString, so the iOS side receives strings rather than brushes.
        /// </summary>
        public override void Visit(ChartControl chartControl)
        {
            var iOSChart = new iOSChart();
            VisitDrillControl(chartControl, iOSChart);

            iOSChart.Foreground = chartControl.ChartConfigurationProperties.CaptionForeground.MobileBrushToHtmlString();
            iOSChart.Title = chartControl.Title;
            iOSChart.ShowTitle = chartControl.ChartConfigurationProperties.IsCaptionVisible;

            iOSChart.ShowMarkersValues = chartControl.ChartConfigurationProperties.IsMarkerValueVisible;
            iOSChart.MarkerPostfix = chartControl.ChartConfigurationProperties.MarkerPostfix;
            // The iOS prefix is taken from the currency setting; the same pairing is used for both
            // Y axes.
            iOSChart.MarkerPrefix = chartControl.ChartConfigurationProperties.MarkerCurrency;
            iOSChart.MarkerPercentage = chartControl.ChartConfigurationProperties.MarkerPercentage;
            iOSChart.MarkerDecimalNumber = chartControl.ChartConfigurationProperties.MarkerDecimalNumber;
            iOSChart.MarkerThousandSeparator = chartControl.ChartConfigurationProperties.MarkerThousandSeparator;
            iOSChart.MarkerForeground = chartControl.ChartConfigurationProperties.MarkerForeground.MobileBrushToHtmlString();
            iOSChart.MarkerBackground = chartControl.ChartConfigurationProperties.MarkerBackground.MobileBrushToHtmlString();
            iOSChart.MarkersAngle = chartControl.ChartConfigurationProperties.MarkersAngle;

            iOSChart.ShowLegend = chartControl.ChartConfigurationProperties.IsLegendVisible;
            iOSChart.LegendPosition = chartControl.ChartConfigurationProperties.LegendPosition;
            // One scratch variable serves all three angle strings. TryParse uses the current
            // culture, and a failed parse leaves the iOS angle at its existing value; for example,
            // "45" gives 45.0, while an empty string changes nothing.
            double tickUnit;
            if (double.TryParse(chartControl.ChartConfigurationProperties.ChartAxisXAngle, out tickUnit))
                iOSChart.ChartAxisXAngle = tickUnit;
            if (double.TryParse(chartControl.ChartConfigurationProperties.ChartAxisYAngle, out tickUnit))
                iOSChart.ChartAxisYAngle = tickUnit;
            if (double.TryParse(chartControl.ChartConfigurationProperties.SecondaryAxisYAngle, out tickUnit))
                iOSChart.SecondaryAxisYAngle = tickUnit;
            iOSChart.ShowAxisX = chartControl.ChartConfigurationProperties.PrimaryAxisXIsVisible;
            iOSChart.ShowAxisY = chartControl.ChartConfigurationProperties.PrimaryAxisYIsVisible;
            iOSChart.ShowAxisXGrid = chartControl.ChartConfigurationProperties.IsMajorGridLineAxisXVisible;
            iOSChart.ShowAxisYGrid = chartControl.ChartConfigurationProperties.IsMajorGridLineAxisYVisible;
            iOSChart.GridLineAxisXColor = chartControl.ChartConfigurationProperties.MajorGridLineAxisXColor.MobileBrushToHtmlString();
            iOSChart.GridLineAxisYColor = chartControl.ChartConfigurationProperties.MajorGridLineAxisYColor.MobileBrushToHtmlString();
            iOSChart.LineAxisXColor = chartControl.ChartConfigurationProperties.LineAxisXColor.MobileBrushToHtmlString();
            iOSChart.LineAxisYColor = chartControl.ChartConfigurationProperties.LineAxisYColor.MobileBrushToHtmlString();
            iOSChart.SecondaryLineAxisYColor =
                chartControl.ChartConfigurationProperties.SecondaryAxisYLineColor.MobileBrushToHtmlString();
            iOSChart.AxisXForeground = chartControl.ChartConfigurationProperties.AxisXForeground.MobileBrushToHtmlString();
            iOSChart.AxisYForeground = chartControl.ChartConfigurationProperties.AxisYForeground.MobileBrushToHtmlString();
            iOSChart.PrimaryAxisYMinimum = chartControl.ChartConfigurationProperties.PrimaryAxisYMinimum;
            iOSChart.PrimaryAxisYRangeFromZero = chartControl.ChartConfigurationProperties.PrimaryAxisYRangeFromZero;
            iOSChart.SecondaryAxisYRangeFromZero = chartControl.ChartConfigurationProperties.SecondaryAxisYRangeFromZero;
            iOSChart.PrimaryAxisYMaximum = chartControl.ChartConfigurationProperties.PrimaryAxisYMaximum;
            iOSChart.ShowSecondaryAxisY = chartControl.ChartConfigurationProperties.SecondaryAxisYIsVisible;
            iOSChart.SecondaryAxisYMinimum = chartControl.ChartConfigurationProperties.SecondaryAxisYMinimum;
            iOSChart.SecondaryAxisYMaximum = chartControl.ChartConfigurationProperties.SecondaryAxisYMaximum;

            iOSChart.AxisYPercentage = chartControl.ChartConfigurationProperties.AxisYPercentage;
            iOSChart.AxisYPostfix = chartControl.ChartConfigurationProperties.AxisYPostfix;
            iOSChart.AxisYPrefix = chartControl.ChartConfigurationProperties.AxisYCurrency;
            iOSChart.AxisYDecimalNumber = chartControl.ChartConfigurationProperties.AxisYDecimalNumber;
            iOSChart.AxisYThousandSeparator = chartControl.ChartConfigurationProperties.AxisYThousandSeparator;
            iOSChart.SecondaryAxisYPercentage = chartControl.ChartConfigurationProperties.SecondaryAxisYPercentage;
            iOSChart.SecondaryAxisYPostfix = chartControl.ChartConfigurationProperties.SecondaryAxisYPostfix;
            iOSChart.SecondaryAxisYPrefix = chartControl.ChartConfigurationProperties.SecondaryAxisYCurrency;
            iOSChart.SecondaryAxisYDecimalNumber = chartControl.ChartConfigurationProperties.SecondaryAxisYDecimalNumber;
            iOSChart.SecondaryAxisYThousandSeparator = chartControl.ChartConfigurationProperties.SecondaryAxisYThousandSeparator;
            iOSChart.PrimaryAxisYLogarithmic = chartControl.ChartConfigurationProperties.PrimaryAxisYLogarithmic;
            iOSChart.SecondaryAxisYLogarithmic = chartControl.ChartConfigurationProperties.SecondaryAxisYLogarithmic;
            // Primary axis unit maps to AxisYUnit, without the Primary prefix.
            iOSChart.AxisYUnit = chartControl.ChartConfigurationProperties.PrimaryAxisYUnit;
            iOSChart.SecondaryAxisYUnit = chartControl.ChartConfigurationProperties.SecondaryAxisYUnit;
        }

        public override void Visit(BubbleChart3DControl bubbleChart)
        {

            // A bubble chart becomes a plain iOS image carrying only the shared base, layout and
            // drill properties.
            iOSImage iOSBubbleChart = new iOSImage();
            VisitDrillControl(bubbleChart, iOSBubbleChart);

        }

        public override void Visit(CockpitControl cockpitControl)
        {
            // Mapped the same way as the bubble chart: an image with shared properties only.
            iOSImage iOSSpeedometer = new iOSImage();
            VisitDrillControl(cockpitControl, iOSSpeedometer);
        }

        /// <summary>
        /// Empty overloads, here and below, create nothing, so these controls are absent from the
        /// mapped screen.
        /// </summary>
        public override void Visit(HeatmapControl heatmapControl)
        {
        }

        public override void Visit(TreemapControl treemapControl)
        {
        }

        /// <summary>
        /// Shared by both grid overloads through the data view interface. The cast to
        /// BoardToolboxControlWithLayout lets the drill chain run.
        /// </summary>
        private void VisitDataView(IiOSDataView gridControl)
        {
            var iOSGridControl = new iOSDataView();
            VisitDrillControl(gridControl as BoardToolboxControlWithLayout, iOSGridControl);

            iOSGridControl.FontSize = gridControl.DataViewConfigurationProperties.FontSize;
            // The configuration's Border colour becomes the cell border colour.
            iOSGridControl.CellBorder = gridControl.DataViewConfigurationProperties.Border.MobileBrushToHtmlString();

            iOSGridControl.GroupByBackground =
                gridControl.DataViewConfigurationProperties.GroupByBackground.MobileBrushToHtmlString();
            iOSGridControl.GroupByForeground =
                gridControl.DataViewConfigurationProperties.GroupByForeground.MobileBrushToHtmlString();

            // The header border is converted separately from the cell border.
            iOSGridControl.HeaderBorder =
                gridControl.DataViewConfigurationProperties.HeaderBorder.MobileBrushToHtmlString();
        }

        public override void Visit(DataViewAbstractControl gridControl)
        {
            VisitDataView(gridControl);
        }

        public override void Visit(DXGridControl gridControl)
        {
            VisitDataView(gridControl);
        }

        /// <summary>
        /// A button becomes an iOS label with centred text that carries the button's action.
        /// </summary>
        public override void Visit(ButtonControl buttonControl)
        {
            var label = new iOSLabel();

            VisitBoardClickableControl(buttonControl, label);

            label.FontSize = buttonControl.ButtonConfigurationProperties.FontSize;
            label.CaptionText = buttonControl.ButtonConfigurationProperties.Caption;
            //CanExecute special case
            if (!string.IsNullOrWhiteSpace(buttonControl.ButtonConfigurationProperties.Caption) &&
                buttonControl.ButtonConfigurationProperties.Caption.Contains("@"))
                label.CanExecuteLayout = true;

            label.Foreground = buttonControl.ButtonConfigurationProperties.Foreground.MobileBrushToHtmlString();

            /*A label like a button always has the same alignment*/

            label.HAlignment = System.Windows.HorizontalAlignment.Center;
            label.VAlignment = System.Windows.VerticalAlignment.Center;

            // Only exact matches count, so Oblique is not treated as italic. Weights such as
            // SemiBold or ExtraBold are not treated as bold.
            label.IsItalic = buttonControl.ButtonConfigurationProperties.FontStyle == System.Windows.FontStyles.Italic;
            label.IsBold = buttonControl.ButtonConfigurationProperties.FontWeight == System.Windows.FontWeights.Bold;
        }

        public override void Visit(LabelControl labelControl)
        {
            var iOSLabel = new iOSLabel();
            VisitBoardClickableControl(labelControl, iOSLabel);

            iOSLabel.FontSize = labelControl.LabelConfigurationProperties.FontSize;
            iOSLabel.CaptionText = labelControl.LabelConfigurationProperties.Caption;
            //CanExecute special case
            if (!string.IsNullOrWhiteSpace(labelControl.LabelConfigurationProperties.Caption) &&
                labelControl.LabelConfigurationProperties.Caption.Contains("@"))
                iOSLabel.CanExecuteLayout = true;

            iOSLabel.Foreground = labelControl.LabelConfigurationProperties.Foreground.MobileBrushToHtmlString();

            iOSLabel.HAlignment = labelControl.LabelConfigurationProperties.HAlignment;
            iOSLabel.VAlignment = labelControl.LabelConfigurationProperties.VAlignment;

            // Radii are truncated to integers in clockwise order from top-left; for example, a
            // radius of 4.7 is written as 4.
            var cornerRadius = labelControl.LabelConfigurationProperties.CornerRadius;
            iOSLabel.CornerRadius = $"{(int)cornerRadius.TopLeft},{(int)cornerRadius.TopRight},{(int)cornerRadius.BottomRight},{(int)cornerRadius.BottomLeft}";
            var borderThick = labelControl.LabelConfigurationProperties.BorderThick;
            // The configured thickness replaces the fixed "1,1,1,1" set by the base helper, in
            // left,top,right,bottom order.
            iOSLabel.BorderThickness = $"{(int)borderThick.Left},{(int)borderThick.Top},{(int)borderThick.Right},{(int)borderThick.Bottom}";

            iOSLabel.IsItalic = labelControl.LabelConfigurationProperties.FontStyle == System.Windows.FontStyles.Italic;
            iOSLabel.IsBold = labelControl.LabelConfigurationProperties.FontWeight == System.Windows.FontWeights.Bold;
        }

        /// <summary>
        /// A selector uses only the base helper, not the layout chain, so it gets no layout
        /// metadata, IsMaster or drill target, and CanExecuteLayout is set true unconditionally.
        /// </summary>
        public override void Visit(SelectorControl selectorControl)
        {
            var iOSSelector = new iOSSelector();

            VisitBoardToolboxControl(selectorControl, iOSSelector);

            var configuration = selectorControl.SelectorConfigurationProperties;

            iOSSelector.Foreground = configuration.SummaryForeground.MobileBrushToHtmlString();

            iOSSelector.ListForeground = configuration.ListForeground.MobileBrushToHtmlString();

            iOSSelector.CanExecuteLayout = true;

            //configure summarized
            iOSSelector.Type = SelectorType.Summarized;
            iOSSelector.ShowOnlyActiveMembers = configuration.ShowOnlyActiveElements;
            iOSSelector.Database = configuration.SelectedDatabase;

            Entity selectedEntity = configuration.SelectedEntity;
            // Without an entity, EIdx and DisplayMode stay unset and the selector remains
            // summarized.
            if (selectedEntity == null)
                return;

            iOSSelector.EIdx = selectedEntity.Idx;
            iOSSelector.DisplayMode = Utils.GetRealDisplayMode(configuration.DisplayMode, selectedEntity);

            //Cannot access entities from an horizontal as they cannot be brought from the server
            if (configuration.ShowCompleteList && selectedEntity.Caching &&
                !selectedEntity.CoreEntity.IsRollupEntity && configuration.Orientation == System.Windows.Controls.Orientation.Vertical)
            {
                iOSSelector.Type = SelectorType.Vertical;
            }
        }

        /// <summary>
        /// Like the other empty overloads, a web viewer is skipped and produces no iOS control.
        /// </summary>
        public override void Visit(WebViewerControl webViewerControl)
        {

        }

        public override void Visit(NavigationControl navigationControl)
        {
        }

        public override void Visit(AbstractPagerControl abstractPagerControl)
        {
        }

        public override void Visit(RtfControl rtfControl)
        {
        }

        public override void Visit(CalendarControl calendarControl)
        {
        }

        public override void Visit(TimeBarControl timeBarControl)
        {
        }

        public override void Visit(MapControl mapControl)
        {
        }

        public override void Visit(NewChartControl newChartControl)
        {
        }

        public override void Visit(BoardBookControl control)
        {
        }

        public override void Visit(BoardPreviewPanel control)
        {
        }

        public override void Visit(BoardUniformPanel control)
        {
        }

        public override void Visit(CarouselControl control)
        {
        }

        public override void Visit(BoardTabControl control)
        {
        }

        public override void Visit(BoardExpanderContainer control)
        {
        }

        public override void Visit(TileViewContainer control)
        {
        }

        public override void Visit(TransitionContainerControl control)
        {
        }

        public override void Visit(TrellisControl control)
        {
        }
    }
}
