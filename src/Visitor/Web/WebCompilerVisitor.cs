/*
 * Collects warnings about screen controls for the web target. CompileScreen hands the visitor to
 * the Accept method of each BoardToolboxControl in the designer's AllChildren, and Accept leads to
 * the Visit overload for that control type. Each overload appends zero or more CompilerError
 * entries built by CompilerErrorFactory. Problems are only recorded, never thrown, and the caller
 * receives the visitor's own accumulating list.
 */
using System.Collections.Generic;
using System.Linq;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using BoardUtilities.Globalization;
using BoardToolbox.Controls;
using BoardToolbox.Controls.DXGrid;
using BoardUtilities;
using System;
using DravaBex.Controls;

namespace BoardToolbox.Visitor.Web
{
    /// <summary>
    /// This class is aimed to build compiler errors when needed.
    /// </summary>
    internal static class CompilerErrorFactory
    {
        /// <summary>
        /// Graphical and functional errors differ only in their type: CosmeticSevere versus
        /// FunctionalSevere.
        /// </summary>
        public static CompilerError GraphicalError(BoardToolboxControl control, string controlName, string message)
        {
            return Error(control, CompilerErrorType.CosmeticSevere, controlName, message);
        }

        public static CompilerError FunctionalError(BoardToolboxControl control, string controlName, string message)
        {
            return Error(control, CompilerErrorType.FunctionalSevere, controlName, message);
        }

        /// <summary>
        /// The template is localized first, then filled with controlName, the control's compiler
        /// name and the message. {2} follows {1} with no separator, so any space between them must
        /// come from the compiler name or the message.
        /// </summary>
        private static CompilerError Error(BoardToolboxControl control, CompilerErrorType type, string controlName, string message)
        {
            return new CompilerError(control, type, false,
                string.Format(Localize.Me("The {0} {1}{2}."), controlName, iOSCompiler.GetControlNameForCompiler(control), message));
        }

        /// <summary>
        /// The template uses only {1}, so the string.Empty passed as {0} never appears in the text.
        /// </summary>
        public static CompilerError ReportIgnored(BoardToolboxControl control)
        {
            return new CompilerError(control,
                CompilerErrorType.CosmeticSevere, false,
                string.Format(Localize.Me("The control {1}will be ignored by the compiler."), string.Empty, iOSCompiler.GetControlNameForCompiler(control)));
        }
    }

    internal class WebCompilerVisitor : IBoardToolboxVisitor
    {
        private readonly Capsule _cps;
        /// <summary>
        /// Supplies the designer tree walked by CompileScreen and the DataEntrySimulation flag
        /// checked for grids.
        /// </summary>
        private readonly Screen _screen;
        /// <summary>
        /// One list for the visitor's lifetime; Visit methods only append to it.
        /// </summary>
        private readonly List<CompilerError> _errors;

        public WebCompilerVisitor(Capsule cps, Screen screen)
        {
            _cps = cps;
            _screen = screen;
            _errors = new List<CompilerError>();
        }

        /// <summary>
        /// ToList materializes the controls before any are visited. The returned list is _errors
        /// itself and is never cleared, so a second call appends a second set of entries to it.
        /// </summary>
        public List<CompilerError> CompileScreen()
        {
            _screen.PageDesigner.AllChildren.OfType<BoardToolboxControl>().ToList().ForEach(x => x.Accept(this));
            return _errors;
        }

        /// <summary>
        /// Every chart of this type is reported as ignored, with no further checks.
        /// </summary>
        public void Visit(ChartControl chartControl)
        {
            _errors.Add(CompilerErrorFactory.ReportIgnored(chartControl));
        }

        /// <summary>
        /// Each configuration check adds its own graphical error: inverted primary X axis, either Y
        /// axis logarithmic, and polar chart type. A waterfall check follows on the layout, and
        /// each block is skipped when the configuration or layout is not of the expected type.
        /// </summary>
        public void Visit(NewChartControl newChartControl)
        {
            var configuration = newChartControl.ConfigurationProperties as NewChartConfigurationProperties;
            if (configuration != null)
            {
                if (configuration.IsPrimaryXAxisInverse)
                {
                    _errors.Add(
                            CompilerErrorFactory.GraphicalError(newChartControl, "Chart", "Selezione \"sballata\" quando l'asse delle category e' inverse"));
                }

                if (configuration.IsPrimaryYAxisLogarithmic || configuration.IsSecondaryYAxisLogarithmic)
                {
                    _errors.Add(
                            CompilerErrorFactory.GraphicalError(newChartControl, "Chart", "La selezione Win Client like quando c'e' un asse logaritmico non tiene conto del range selezionato"));
                }

                if (configuration.SelectedChartType == ChartTypes.Polar)
                {
                    _errors.Add(
                            CompilerErrorFactory.GraphicalError(newChartControl, "Chart", "L'asse delle category non e' visibile"));
                }
            }

            var newChartLayout = newChartControl.Layout as NewChartLayout;
            if (newChartLayout != null)
            {
                // && binds tighter than ||, so this means more than one value block, or at least
                // one by-column index. For example, a single value block with ByColIdx holding one
                // entry still qualifies.
                if (newChartLayout.ValueBlocksGuidSerialize != null && newChartLayout.ValueBlocksGuidSerialize.Length > 1 ||
                    newChartLayout.CoreLayout.ByColIdx != null && newChartLayout.CoreLayout.ByColIdx.Count > 0)
                {
                    // The error is added once per chart, however many waterfall series it has.
                    if (newChartControl.Series.Any(s => s.Attributes.Type == SeriesTypes.Waterfall))
                    {
                        _errors.Add(
                                CompilerErrorFactory.GraphicalError(newChartControl, "Chart", "con piu' blocchi/serie e grouping di tipo Waterfall i valori di low/high sono sbagliati (bisogna tenere conto del totale per ogni gruppo)")
                                );
                    }
                }
            }
        }

        /// <summary>
        /// Empty overloads add no errors for their control type.
        /// </summary>
        public void Visit(HeatmapControl heatmapControl)
        {
        }

        public void Visit(TreemapControl treemapControl)
        {
            
        }

        /// <summary>
        /// Added for every calendar, regardless of its settings.
        /// </summary>
        public void Visit(CalendarControl calendarControl)
        {
            _errors.Add(CompilerErrorFactory.GraphicalError(calendarControl, "Calendar", "marco vedere con luca se e' necessario dire \"la settimana non e' editabile da textbox\" "));
        }

        /// <summary>
        /// Added for every time bar, regardless of its settings.
        /// </summary>
        public void Visit(TimeBarControl timeBarControl)
        {
            _errors.Add(CompilerErrorFactory.GraphicalError(timeBarControl, "TimeBar", "marco vedere con luca se e' necessario dire \"No colori diversi tra subgroup e group\" "));
        }

        /// <summary>
        /// A functional rather than graphical error, added for every map.
        /// </summary>
        public void Visit(MapControl mapControl)
        {
            _errors.Add(CompilerErrorFactory.FunctionalError(mapControl, "Map", "clustering non supportato"));
        }

        public void Visit(BubbleChart3DControl bubbleChart)
        {
        }

        /// <summary>
        /// Only the BreadCrumb navigator style is reported; other styles and other configuration
        /// types add nothing.
        /// </summary>
        public void Visit(NavigationControl navigationControl)
        {
            var configuration = navigationControl.ConfigurationProperties as NavigationControlConfigurationProperties;
            if (configuration != null && configuration.NavigatorStyle == SelectMenuStyle.BreadCrumb)
            {
                _errors.Add(
                        CompilerErrorFactory.GraphicalError(navigationControl, "Navigation", "BreadCrumb non supportato")
                        );
            }
        }

        public void Visit(ButtonControl buttonControl)
        {
        }

        public void Visit(LabelControl labelControl)
        {
        }

        public void Visit(SelectorControl selectorControl)
        {
        }

        /// <summary>
        /// The error depends only on the screen-level data-entry simulation flag, so every grid on
        /// such a screen gets it. A null screen skips the check.
        /// </summary>
        public void Visit(DXGridControl gridControl)
        {
            var configuration = gridControl.ConfigurationProperties as DataViewConfigurationProperties;

            if (_screen != null && _screen.DataEntrySimulation)
            {
                _errors.Add(CompilerErrorFactory.FunctionalError(gridControl, "DataView", "Simulated DE non supportato"));
            }

            var dataLayout = gridControl.Layout as DataViewLayout;
        }

        /// <summary>
        /// No error is added for cockpits, containers or the other control types below.
        /// </summary>
        public void Visit(CockpitControl cockpitControl)
        {
         
        }

        public void Visit(DataViewAbstractControl gridControl)
        {
        }

        public void Visit(WebViewerControl webViewerControl)
        {
        }

        public void Visit(AbstractPagerControl abstractPagerControl)
        {
        }

        public void Visit(RtfControl rtfControl)
        {
        }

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
