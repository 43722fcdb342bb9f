/*
 * Defines a base visitor for the board toolbox controls: subclasses supply one Visit overload per
 * control type, and the shared constructor stores the screen they work on. VisitScreen walks the
 * controls placed on that screen's page designer and hands this visitor to each one through
 * Accept, so a subclass runs its overloads across the whole page by calling VisitScreen once the
 * screen is set.
 */
using System.Linq;
using System.Windows;
using BoardToolbox.Controls;
using BoardToolbox.Controls.DXGrid;
using BoardSharedStructures;
using DravaBex.Controls;

namespace BoardToolbox
{
    public abstract class AbstractiOSVisitor : IBoardToolboxVisitor
    {
        /// <summary>
        /// Screen whose page designer VisitScreen walks; it is set once by the constructor and can
        /// be read by subclasses.
        /// </summary>
        protected readonly Screen _screen;

        public abstract void Visit(SelectorControl selectorControl);
        public abstract void Visit(ChartControl chartControl);
        public abstract void Visit(DXGridControl gridControl);
        public abstract void Visit(BubbleChart3DControl bubbleChart);
        public abstract void Visit(CockpitControl cockpitControl);
        public abstract void Visit(HeatmapControl heatmapControl);
        public abstract void Visit(TreemapControl treemapControl);
        public abstract void Visit(DataViewAbstractControl gridControl);
        public abstract void Visit(ButtonControl buttonControl);
        public abstract void Visit(LabelControl labelControl);
        public abstract void Visit(WebViewerControl webViewerControl);
        public abstract void Visit(NavigationControl navigationControl);
        public abstract void Visit(AbstractPagerControl abstractPagerControl);
        public abstract void Visit(RtfControl rtfControl);
        public abstract void Visit(CalendarControl calendarControl);
        public abstract void Visit(TimeBarControl timeBarControl);
        public abstract void Visit(MapControl mapControl);
        public abstract void Visit(NewChartControl newChartControl);
        public abstract void Visit(BoardBookControl control);
        public abstract void Visit(BoardPreviewPanel control);
        public abstract void Visit(BoardUniformPanel control);
        public abstract void Visit(CarouselControl control);
        public abstract void Visit(BoardTabControl control);
        public abstract void Visit(BoardExpanderContainer control);
        public abstract void Visit(TileViewContainer control);
        public abstract void Visit(TransitionContainerControl control);
        public abstract void Visit(TrellisControl control);

        protected AbstractiOSVisitor(Screen screen)
        {
            _screen = screen;
        }

        protected void VisitScreen()
        {
            // Only children that are BoardToolboxControl are visited, and other page-designer
            // children are skipped. ToList copies the filtered sequence into a List so that
            // ForEach can run, and visits follow the order of the children.
            _screen.PageDesigner.Children
                .OfType<BoardToolboxControl>()
                .ToList()
                .ForEach(x => x.Accept(this));
        }
    }
}
