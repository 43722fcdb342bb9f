/*
 * Visitor contract over the toolbox control types, with one Visit overload per control class so an
 * implementation can handle each kind separately without type checks. C# chooses the overload from
 * the static type at the call site, so a control that passes itself as this reaches the overload
 * for its own class.
 */
#region Using Directives

using BoardSharedStructures;
using BoardServerInterface;

#endregion

namespace BoardToolbox
{
    using Controls;
    using DravaBex.Controls;
    public interface IBoardToolboxVisitor
    {
        /// <summary>
        /// Adding an overload here means every implementing class must add a matching method before
        /// it compiles again.
        /// </summary>
        void Visit(SelectorControl selectorControl);
        void Visit(ChartControl chartControl);
        void Visit(Controls.DXGrid.DXGridControl gridControl);
        void Visit(BubbleChart3DControl bubbleChart);
        void Visit(CockpitControl cockpitControl);
        void Visit(HeatmapControl heatmapControl);
        void Visit(TreemapControl treemapControl);
        void Visit(DataViewAbstractControl gridControl);
        void Visit(ButtonControl buttonControl);
        void Visit(LabelControl labelControl);
        void Visit(WebViewerControl webViewerControl);
        void Visit(NavigationControl navigationControl);
        void Visit(AbstractPagerControl abstractPagerControl);
        void Visit(RtfControl rtfControl);
        void Visit(CalendarControl calendarControl);
        void Visit(TimeBarControl timeBarControl);
        void Visit(MapControl mapControl);
        void Visit(NewChartControl newChartControl);
        void Visit(BoardBookControl control);
        void Visit(BoardPreviewPanel control);
        void Visit(BoardUniformPanel control);
        void Visit(CarouselControl control);
        void Visit(BoardTabControl control);
        void Visit(BoardExpanderContainer control);
        void Visit(TileViewContainer control);
        void Visit(TransitionContainerControl control);
        void Visit(TrellisControl control);
    }
}
