/*
 * Defines the ribbon commands for a chart's settings: legend, 3D view, markers, theme, title and
 * its margins, the X, primary Y and secondary Y axes, and number formats for axis and marker
 * labels. Each public static property builds its RibbonCommand on first read, stores it in a
 * private static field and returns that same object on every later read, so every caller that
 * reads a property gets one shared instance. Each command gets a name string, the Ribbon type as
 * owner and a label passed through Localize.Me, and some also get a large and a small image path
 * and a localized description. The class only holds these command objects; it keeps no chart state
 * and runs no action when a command fires.
 */
using System;
using System.Linq;
using System.Windows;
using Shared = BoardSharedStructures;
using BoardUtilities;
using BoardClientLibrary;
using BoardUtilities.Globalization;
using BoardServerInterface;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Windows.Controls;
namespace BoardToolbox.Controls
{
    /// <summary>
    /// Holds only static members, so the commands belong to the process rather than to any one
    /// chart control, and every chart that binds to them shares the same command objects.
    /// </summary>
    public class ChartControlCommands
    {
        /// <summary>
        /// Backing field for the lazy getter below; it stays null until the property is first read,
        /// and every other command in this class follows the same field-plus-property pattern.
        /// </summary>
        private static RibbonCommand chartToggleLegend;
        public static RibbonCommand ChartToggleLegend
        {
            get
            {
                // The ?? operator returns the cached command when the field is set; otherwise the
                // assignment inside the parentheses builds it, stores it and yields it, so the
                // constructor runs only on the first read.
                return chartToggleLegend ?? (chartToggleLegend = new RibbonCommand("ChartToggleLegend", typeof(Ribbon), Localize.Me("Show Legend"), null, null, Localize.Me("Show the legend of the chart.")));
            }
        }
    
        private static RibbonCommand chartToggleView3D;
        public static RibbonCommand ChartToggleView3D
        {
            get
            {
                // Localize.Me runs only inside this first-read branch, so the label and
                // description are resolved once, in the language active at that moment, and the
                // cached command keeps those strings afterwards.
                return chartToggleView3D ?? (chartToggleView3D = new RibbonCommand("ChartToggleView3D", typeof(Ribbon), Localize.Me("View 3D"), null, null, Localize.Me("Chart rendered in 3D.")));
            }
        }       
        
        private static RibbonCommand chartToggleMarkers;
        public static RibbonCommand ChartToggleMarkers
        {
            get
            {
                // The two null arguments leave out both images, so this command shows only its
                // label and the description given last.
                return chartToggleMarkers ?? (chartToggleMarkers = new RibbonCommand("ChartToggleMarkers", typeof(Ribbon), Localize.Me("Show Markers"), null, null, Localize.Me("Show the markers for each series.")));
            }
        }

        private static RibbonCommand chartToggleMarkersValues;
        public static RibbonCommand ChartToggleMarkersValues
        {
            get
            {
                // Its own field gives this command an instance separate from ChartToggleMarkers,
                // so a handler can tell the two apart by reference.
                return chartToggleMarkersValues ?? (chartToggleMarkersValues = new RibbonCommand("ChartToggleMarkersValues", typeof(Ribbon), Localize.Me("Marker Values"), null, null, Localize.Me("Show the value of the marker.")));
            }
        }

        private static RibbonCommand chartTheme;
        public static RibbonCommand ChartTheme
        {
            get
            {
                // The name string passed here begins with a lowercase letter while the property
                // name does not; any code that matches commands by name has to use the string
                // exactly as written here.
                return chartTheme ?? (chartTheme = new RibbonCommand("chartTheme", typeof(Ribbon), Localize.Me("Theme"), null, null, Localize.Me("Set the theme for the chart.")));
            }
        }

        private static RibbonCommand isCaptionVisible;
        public static RibbonCommand IsCaptionVisible
        {
            get
            {
                // Despite its property-like name this is a RibbonCommand like the rest, not a
                // boolean; whatever shows or hides the title must read its own state elsewhere.
                return isCaptionVisible ?? (isCaptionVisible = new RibbonCommand("IsCaptionVisible", typeof(Ribbon), Localize.Me("Chart Title"), null, null, Localize.Me("Show the chart title.")));
            }
        }

        private static RibbonCommand chartCaptionMarginType;
        public static RibbonCommand ChartCaptionMarginType
        {
            get
            {
                // Only three arguments are given, so this command has no images and no description
                // text, just its localized label.
                return chartCaptionMarginType ?? (chartCaptionMarginType = new RibbonCommand("ChartCaptionMarginType", typeof(Ribbon), Localize.Me("Custom position"))); ;
            }
        }

        private static RibbonCommand chartCaptionMarginLeft;
        public static RibbonCommand ChartCaptionMarginLeft
        {
            get
            {
                // The image paths are plain string concatenation, so
                // WorkspaceCommands.IconsBaseDir must end with a path separator; for a value
                // ending in a slash the result is that value followed by 32/ArrowLeft.png for the
                // large image and 16/ArrowLeft.png for the small one.
                return chartCaptionMarginLeft ?? (chartCaptionMarginLeft = new RibbonCommand("ChartCaptionMarginLeft", typeof(Ribbon), Localize.Me("Left margin"), WorkspaceCommands.IconsBaseDir + "32/ArrowLeft.png", WorkspaceCommands.IconsBaseDir + "16/ArrowLeft.png"));
            }
        }

        private static RibbonCommand chartCaptionMarginTop;
        public static RibbonCommand ChartCaptionMarginTop
        {
            get
            {
                // Same pattern as the left margin command: large image from the 32 folder, small
                // image from the 16 folder, and no description argument.
                return chartCaptionMarginTop ?? (chartCaptionMarginTop = new RibbonCommand("ChartCaptionMarginTop", typeof(Ribbon), Localize.Me("Top margin"), WorkspaceCommands.IconsBaseDir + "32/ArrowUp.png", WorkspaceCommands.IconsBaseDir + "16/ArrowUp.png"));
            }
        }
        private static RibbonCommand chartCaptionMarginRight;
        public static RibbonCommand ChartCaptionMarginRight
        {
            get
            {
                // Built from the shared icon base directory like the other margin commands; only
                // the arrow file name differs.
                return chartCaptionMarginRight ?? (chartCaptionMarginRight = new RibbonCommand("ChartCaptionMarginRight", typeof(Ribbon), Localize.Me("Right margin"), WorkspaceCommands.IconsBaseDir + "32/ArrowRight.png", WorkspaceCommands.IconsBaseDir + "16/ArrowRight.png"));
            }
        }
        private static RibbonCommand chartCaptionMarginBottom;
        public static RibbonCommand ChartCaptionMarginBottom
        {
            get
            {
                // Completes the four margin commands; each has its own field, so left, top, right
                // and bottom stay distinct instances.
                return chartCaptionMarginBottom ?? (chartCaptionMarginBottom = new RibbonCommand("ChartCaptionMarginBottom", typeof(Ribbon), Localize.Me("Bottom margin"), WorkspaceCommands.IconsBaseDir + "32/ArrowDown.png", WorkspaceCommands.IconsBaseDir + "16/ArrowDown.png"));
            }
        }

        private static RibbonCommand chartMarkerStyle;
        public static RibbonCommand ChartMarkerStyle
        {
            get
            {
                // Like chartTheme, the command name string here starts lowercase, unlike its
                // property; lookups by name must match this spelling.
                return chartMarkerStyle ?? (chartMarkerStyle = new RibbonCommand("chartMarkerStyle", typeof(Ribbon), Localize.Me("Style"), null, null, Localize.Me("Set the style of the markers.")));
            }
        }

        private static RibbonCommand chartMarkerDefaultBackground;
        public static RibbonCommand ChartMarkerDefaultBackground
        {
            get
            {
                // The same pack URI is passed for both the large and the small image, so both
                // sizes show the one Shading16.png file; there is no description argument.
                return chartMarkerDefaultBackground ?? (chartMarkerDefaultBackground = new RibbonCommand("ChartMarkerDefaultBackground", typeof(Ribbon), Localize.Me("Marker Color"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png"));
            }
        }

        private static RibbonCommand chartMarkerBackground;
        public static RibbonCommand ChartMarkerBackground
        {
            get
            {
                // Shares the label "Marker Color" with ChartMarkerDefaultBackground but is a
                // separate object with no images and its own description, so handlers must compare
                // instances, not labels.
                return chartMarkerBackground ?? (chartMarkerBackground = new RibbonCommand("ChartMarkerBackground", typeof(Ribbon), Localize.Me("Marker Color"), null, null, Localize.Me("Set the color of the markers.")));
            }
        }

        private static RibbonCommand chartAxisXToggleMajorGrid;
        public static RibbonCommand ChartAxisXToggleMajorGrid
        {
            get
            {
                // First of the X axis commands; the X axis has a grid toggle, line color, grid
                // color and label angle, but none of the number-format commands that the Y axes
                // have.
                return chartAxisXToggleMajorGrid ?? (chartAxisXToggleMajorGrid = new RibbonCommand("ChartAxisXToggleMajorGrid", typeof(Ribbon), Localize.Me("Show Grid X"), null, null, Localize.Me("Show the gridlines for the Axis X.")));
            }
        }
        private static RibbonCommand chartAxisXLineBackground;
        public static RibbonCommand ChartAxisXLineBackground
        {
            get
            {
                // Unlike the matching Y axis line color commands, this one passes null images and
                // a description, so it has a description text.
                return chartAxisXLineBackground ?? (chartAxisXLineBackground = new RibbonCommand("ChartAxisXLineBackground", typeof(Ribbon),Localize.Me("Line Axis X Color"), null, null, Localize.Me("Set the color for the line of Axis X.")));
            }
        }
        private static RibbonCommand chartAxisXLineDefaultBackground;
        public static RibbonCommand ChartAxisXLineDefaultBackground
        {
            get
            {
                // Uses the Shading16.png pack URI for both image sizes, as do the other
                // default-background commands.
                return chartAxisXLineDefaultBackground ?? (chartAxisXLineDefaultBackground = new RibbonCommand("ChartAxisXLineDefaultBackground", typeof(Ribbon), Localize.Me("Line X"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png"));
            }
        }

        private static RibbonCommand chartAxisXMajorGridBackground;
        public static RibbonCommand ChartAxisXMajorGridBackground
        {
            get
            {
                // Three arguments only, so no images and no description; the default variant below
                // reuses this same label.
                return chartAxisXMajorGridBackground ?? (chartAxisXMajorGridBackground = new RibbonCommand("ChartAxisXMajorGridBackground", typeof(Ribbon), Localize.Me("Grid Axis X Color")));
            }
        }
        private static RibbonCommand chartAxisXMajorGridDefaultBackground;
        public static RibbonCommand ChartAxisXMajorGridDefaultBackground
        {
            get
            {
                // Carries the same label as ChartAxisXMajorGridBackground, so the label alone
                // cannot tell the two apart; the instance can.
                return chartAxisXMajorGridDefaultBackground ?? (chartAxisXMajorGridDefaultBackground = new RibbonCommand("ChartAxisXMajorGridDefaultBackground", typeof(Ribbon), Localize.Me("Grid Axis X Color"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png"));
            }
        }
        private static RibbonCommand chartAxisXAngle;
        public static RibbonCommand ChartAxisXAngle
        {
            get
            {
                // A separate instance from ChartAxisYAngle and ChartSecondaryAxisYAngle even
                // though all three set a label angle.
                return chartAxisXAngle ?? (chartAxisXAngle = new RibbonCommand("ChartAxisXAngle", typeof(Ribbon), Localize.Me("Chart Axis X Angle"), null, null, Localize.Me("Set the angle for the labels of the Axis X.")));
            }
        }

        private static RibbonCommand chartAxisYToggleMajorGrid;
        public static RibbonCommand ChartAxisYToggleMajorGrid
        {
            get
            {
                // Starts the primary Y axis group, which mirrors the secondary Y group further
                // down member for member with its own fields.
                return chartAxisYToggleMajorGrid ?? (chartAxisYToggleMajorGrid = new RibbonCommand("ChartAxisYToggleMajorGrid", typeof(Ribbon), Localize.Me("Show Grid Y"), null, null, Localize.Me("Show the gridlines for the primary axis X.")));
            }
        }
        private static RibbonCommand chartAxisYLineBackground;
        public static RibbonCommand ChartAxisYLineBackground
        {
            get
            {
                // Three arguments only, so no images or description, unlike
                // ChartAxisXLineBackground.
                return chartAxisYLineBackground ?? (chartAxisYLineBackground = new RibbonCommand("ChartAxisYLineBackground", typeof(Ribbon), Localize.Me("Line Axis Y Color")));
            }
        }
        private static RibbonCommand chartAxisYLineDefaultBackground;
        public static RibbonCommand ChartAxisYLineDefaultBackground
        {
            get
            {
                // Shares the label "Line Y" with ChartSecondaryAxisYLineDefaultBackground; both
                // use the Shading16.png image for both sizes.
                return chartAxisYLineDefaultBackground ?? (chartAxisYLineDefaultBackground = new RibbonCommand("ChartAxisYLineDefaultBackground", typeof(Ribbon), Localize.Me("Line Y"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png"));
            }
        }

        private static RibbonCommand chartAxisYMajorGridBackground;
        public static RibbonCommand ChartAxisYMajorGridBackground
        {
            get
            {
                // Label-only command, built with no images or description.
                return chartAxisYMajorGridBackground ?? (chartAxisYMajorGridBackground = new RibbonCommand("ChartAxisYMajorGridBackground", typeof(Ribbon), Localize.Me("Grid Axis Y Color")));
            }
        }
        private static RibbonCommand chartAxisYMajorGridDefaultBackground;
        public static RibbonCommand ChartAxisYMajorGridDefaultBackground
        {
            get
            {
                // Shares the label "Grid Axis Y Color" with the command above and with
                // ChartSecondaryAxisYMajorGridDefaultBackground.
                return chartAxisYMajorGridDefaultBackground ?? (chartAxisYMajorGridDefaultBackground = new RibbonCommand("ChartAxisYMajorGridDefaultBackground", typeof(Ribbon), Localize.Me("Grid Axis Y Color"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png"));
            }
        }
        private static RibbonCommand chartAxisYAngle;
        public static RibbonCommand ChartAxisYAngle
        {
            get
            {
                // Its own field keeps this angle command distinct from the X axis and secondary Y
                // axis angle commands.
                return chartAxisYAngle ?? (chartAxisYAngle = new RibbonCommand("ChartAxisYAngle", typeof(Ribbon), Localize.Me("Chart Axis Y Angle"), null, null, Localize.Me("Set the angle for the labels of the primary axis X.")));
            }
        }

        private static RibbonCommand chartSecondaryAxisYToggleMajorGrid;
        public static RibbonCommand ChartSecondaryAxisYToggleMajorGrid
        {
            get
            {
                // Start of the secondary Y axis group; each command here has its own backing field
                // and so never returns the primary Y instance.
                return chartSecondaryAxisYToggleMajorGrid ?? (chartSecondaryAxisYToggleMajorGrid = new RibbonCommand("ChartSecondaryAxisYToggleMajorGrid", typeof(Ribbon), Localize.Me("Show Grid Secondary Axis Y"), null, null, Localize.Me("Show the gridlines for the secondary axis Y.")));
            }
        }
        private static RibbonCommand chartSecondaryAxisYLineBackground;
        public static RibbonCommand ChartSecondaryAxisYLineBackground
        {
            get
            {
                // Like its primary Y counterpart, built from three arguments with no images or
                // description.
                return chartSecondaryAxisYLineBackground ?? (chartSecondaryAxisYLineBackground = new RibbonCommand("ChartSecondaryAxisYLineBackground", typeof(Ribbon), Localize.Me("Line Secondary Axis Y Color")));
            }
        }
        private static RibbonCommand chartSecondaryAxisYLineDefaultBackground;
        public static RibbonCommand ChartSecondaryAxisYLineDefaultBackground
        {
            get
            {
                // Reuses the label "Line Y" and the Shading16.png image, but is a separate object
                // from the primary Y default line command.
                return chartSecondaryAxisYLineDefaultBackground ?? (chartSecondaryAxisYLineDefaultBackground = new RibbonCommand("ChartSecondaryAxisYLineDefaultBackground", typeof(Ribbon), Localize.Me("Line Y"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png"));
            }
        }

        private static RibbonCommand chartSecondaryAxisYMajorGridBackground;
        public static RibbonCommand ChartSecondaryAxisYMajorGridBackground
        {
            get
            {
                // Label-only command for the secondary Y grid color.
                return chartSecondaryAxisYMajorGridBackground ?? (chartSecondaryAxisYMajorGridBackground = new RibbonCommand("ChartSecondaryAxisYMajorGridBackground", typeof(Ribbon), Localize.Me("Grid Secondary Axis Y Color")));
            }
        }
        private static RibbonCommand chartSecondaryAxisYMajorGridDefaultBackground;
        public static RibbonCommand ChartSecondaryAxisYMajorGridDefaultBackground
        {
            get
            {
                // Its label matches the primary Y grid color labels, so on screen only its
                // position in the ribbon sets it apart.
                return chartSecondaryAxisYMajorGridDefaultBackground ?? (chartSecondaryAxisYMajorGridDefaultBackground = new RibbonCommand("ChartSecondaryAxisYMajorGridDefaultBackground", typeof(Ribbon), Localize.Me("Grid Axis Y Color"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png"));
            }
        }
        private static RibbonCommand chartSecondaryAxisYAngle;
        public static RibbonCommand ChartSecondaryAxisYAngle
        {
            get
            {
                // Secondary Y counterpart of ChartAxisYAngle, with its own cached instance.
                return chartSecondaryAxisYAngle ?? (chartSecondaryAxisYAngle = new RibbonCommand("ChartSecondaryAxisYAngle", typeof(Ribbon), Localize.Me("Chart Secondary Axis Y Angle"), null, null, Localize.Me("Set the angle for the labels of the secondary axis Y.")));
            }
        }

        private static RibbonCommand chartAxisYCurrency;
        public static RibbonCommand ChartAxisYCurrency
        {
            get
            {
                // The command name says Currency while its label says Prefix; both name the same
                // command, and the name string is what the code passes as the identifier.
                return chartAxisYCurrency ?? (chartAxisYCurrency = new RibbonCommand("ChartAxisYCurrency", typeof(Ribbon), Localize.Me("Prefix"), null, null, Localize.Me("Set the prefix string.")));
            }
        }

        private static RibbonCommand chartAxisYPostfix;
        public static RibbonCommand ChartAxisYPostfix
        {
            get
            {
                // Paired with the prefix command above for the primary Y axis label format; both
                // are plain label-and-description commands.
                return chartAxisYPostfix ?? (chartAxisYPostfix = new RibbonCommand("ChartAxisYPostfix", typeof(Ribbon), Localize.Me("Postfix"), null, null, Localize.Me("Set the postfix string.")));
            }
        }

        private static RibbonCommand chartAxisYDecimalNumber;
        public static RibbonCommand ChartAxisYDecimalNumber
        {
            get
            {
                // Same label and description as the secondary Y and marker decimal commands, but a
                // separate instance.
                return chartAxisYDecimalNumber ?? (chartAxisYDecimalNumber = new RibbonCommand("ChartAxisYDecimalNumber", typeof(Ribbon), Localize.Me("Decimal Number"), null, null, Localize.Me("Set the number of decimals.")));
            }
        }

        private static RibbonCommand chartAxisYAxisYThousandSeparator;
        public static RibbonCommand ChartAxisYAxisYThousandSeparator
        {
            get
            {
                // The doubled AxisY in the name is used as is, in both the field, the property and
                // the name string.
                return chartAxisYAxisYThousandSeparator ?? (chartAxisYAxisYThousandSeparator = new RibbonCommand("ChartAxisYAxisYThousandSeparator", typeof(Ribbon), Localize.Me("Thousand Separator"), null, null, Localize.Me("Set the thousand separator.")));
            }
        }

        private static RibbonCommand chartAxisYPercentage;
        public static RibbonCommand ChartAxisYPercentage
        {
            get
            {
                // Last of the primary Y number-format commands; the secondary Y axis has a
                // matching set below.
                return chartAxisYPercentage ?? (chartAxisYPercentage = new RibbonCommand("ChartAxisYPercentage", typeof(Ribbon), Localize.Me("Percentage"), null, null, Localize.Me("Set the percentage string format.")));
            }
        }

        private static RibbonCommand chartSecondaryAxisYCurrency;
        public static RibbonCommand ChartSecondaryAxisYCurrency
        {
            get
            {
                // Same label and description as ChartAxisYCurrency; each axis keeps its own
                // command so the prefix can be set per axis.
                return chartSecondaryAxisYCurrency ?? (chartSecondaryAxisYCurrency = new RibbonCommand("ChartSecondaryAxisYCurrency", typeof(Ribbon), Localize.Me("Prefix"), null, null, Localize.Me("Set the prefix string.")));
            }
        }

        private static RibbonCommand chartSecondaryAxisYPostfix;
        public static RibbonCommand ChartSecondaryAxisYPostfix
        {
            get
            {
                // Secondary Y counterpart of ChartAxisYPostfix, created and cached on its own.
                return chartSecondaryAxisYPostfix ?? (chartSecondaryAxisYPostfix = new RibbonCommand("ChartSecondaryAxisYPostfix", typeof(Ribbon), Localize.Me("Postfix"), null, null, Localize.Me("Set the postfix string.")));
            }
        }

        private static RibbonCommand chartSecondaryAxisYDecimalNumber;
        public static RibbonCommand ChartSecondaryAxisYDecimalNumber
        {
            get
            {
                // Secondary Y counterpart of ChartAxisYDecimalNumber; same strings, different
                // object.
                return chartSecondaryAxisYDecimalNumber ?? (chartSecondaryAxisYDecimalNumber = new RibbonCommand("ChartSecondaryAxisYDecimalNumber", typeof(Ribbon), Localize.Me("Decimal Number"), null, null, Localize.Me("Set the number of decimals.")));
            }
        }

        private static RibbonCommand chartSecondaryAxisYAxisYThousandSeparator;
        public static RibbonCommand ChartSecondaryAxisYAxisYThousandSeparator
        {
            get
            {
                // Keeps the doubled AxisY spelling from the primary command in its field, property
                // and name string.
                return chartSecondaryAxisYAxisYThousandSeparator ?? (chartSecondaryAxisYAxisYThousandSeparator = new RibbonCommand("ChartSecondaryAxisYAxisYThousandSeparator", typeof(Ribbon), Localize.Me("Thousand Separator"), null, null, Localize.Me("Set the thousand separator.")));
            }
        }

        private static RibbonCommand chartSecondaryAxisYPercentage;
        public static RibbonCommand ChartSecondaryAxisYPercentage
        {
            get
            {
                // Closes the secondary Y number-format set; each of these reads its own field, so
                // first access of one does not create the others.
                return chartSecondaryAxisYPercentage ?? (chartSecondaryAxisYPercentage = new RibbonCommand("ChartSecondaryAxisYPercentage", typeof(Ribbon), Localize.Me("Percentage"), null, null, Localize.Me("Set the percentage string format.")));
            }
        }

        private static RibbonCommand chartPrimaryAxisYIsVisible;
        public static RibbonCommand ChartPrimaryAxisYIsVisible
        {
            get
            {
                // First of the primary Y range commands; visibility, auto range, range from zero,
                // logarithmic scale, minimum, maximum and unit follow.
                return chartPrimaryAxisYIsVisible ?? (chartPrimaryAxisYIsVisible = new RibbonCommand("ChartPrimaryAxisYIsVisible", typeof(Ribbon), Localize.Me("Is Visible"), null, null, Localize.Me("Show the primary axis Y.")));
            }
        }

        private static RibbonCommand chartPrimaryAxisYAutoRange;
        public static RibbonCommand ChartPrimaryAxisYAutoRange
        {
            get
            {
                // Plain label-and-description command; this class stores no auto range value, so
                // its current setting must be read from elsewhere.
                return chartPrimaryAxisYAutoRange ?? (chartPrimaryAxisYAutoRange = new RibbonCommand("ChartPrimaryAxisYAutoRange", typeof(Ribbon), Localize.Me("Auto Range"), null, null, Localize.Me("Set auto range property.")));
            }
        }

        private static RibbonCommand chartPrimaryAxisYRangeFromZero;
        public static RibbonCommand ChartPrimaryAxisYRangeFromZero
        {
            get
            {
                // Distinct from the secondary Y range-from-zero command, though both share label
                // and description.
                return chartPrimaryAxisYRangeFromZero ?? (chartPrimaryAxisYRangeFromZero = new RibbonCommand("ChartPrimaryAxisYRangeFromZero", typeof(Ribbon), Localize.Me("Range from zero"), null, null, Localize.Me("The axis range starts from zero.")));
            }
        }

        private static RibbonCommand chartPrimaryAxisYLogarithmic;
        public static RibbonCommand ChartPrimaryAxisYLogarithmic
        {
            get
            {
                // Built with null images like the other range commands.
                return chartPrimaryAxisYLogarithmic ?? (chartPrimaryAxisYLogarithmic = new RibbonCommand("ChartPrimaryAxisYLogarithmic", typeof(Ribbon), Localize.Me("Logarithmic Axis"), null, null, Localize.Me("Use logarithmic range.")));
            }
        }

        private static RibbonCommand chartPrimaryAxisYMinimum;
        public static RibbonCommand ChartPrimaryAxisYMinimum
        {
            get
            {
                // Paired with the maximum command below; this class does not relate the two
                // values.
                return chartPrimaryAxisYMinimum ?? (chartPrimaryAxisYMinimum = new RibbonCommand("ChartPrimaryAxisYMinimum", typeof(Ribbon), Localize.Me("Minimum Value"), null, null, Localize.Me("Set the minimum value for the axis.")));
            }
        }

        private static RibbonCommand chartPrimaryAxisYMaximum;
        public static RibbonCommand ChartPrimaryAxisYMaximum
        {
            get
            {
                // Label and description match the secondary Y maximum command; each has its own
                // field.
                return chartPrimaryAxisYMaximum ?? (chartPrimaryAxisYMaximum = new RibbonCommand("ChartPrimaryAxisYMaximum", typeof(Ribbon), Localize.Me("Maximum Value"), null, null, Localize.Me("Set the maximum value for the axis.")));
            }
        }

        private static RibbonCommand chartPrimaryAxisYUnit;
        public static RibbonCommand ChartPrimaryAxisYUnit
        {
            get
            {
                // Last primary Y range command, for the step between the axis values.
                return chartPrimaryAxisYUnit ?? (chartPrimaryAxisYUnit = new RibbonCommand("ChartPrimaryAxisYUnit", typeof(Ribbon), Localize.Me("Unit"), null, null, Localize.Me("Set the unit range for the axis's values.")));
            }
        }

        private static RibbonCommand chartSecondaryAxisYIsVisible;
        public static RibbonCommand ChartSecondaryAxisYIsVisible
        {
            get
            {
                // Secondary Y counterpart of ChartPrimaryAxisYIsVisible; its description text is
                // the same string as the primary one, so only the instance differs.
                return chartSecondaryAxisYIsVisible ?? (chartSecondaryAxisYIsVisible = new RibbonCommand("ChartSecondaryAxisYIsVisible", typeof(Ribbon), Localize.Me("Is Visible"), null, null, Localize.Me("Show the primary axis Y.")));
            }
        }

        private static RibbonCommand chartSecondaryAxisYAutoRange;
        public static RibbonCommand ChartSecondaryAxisYAutoRange
        {
            get
            {
                // Secondary Y auto range command, with the same strings as the primary Y one.
                return chartSecondaryAxisYAutoRange ?? (chartSecondaryAxisYAutoRange = new RibbonCommand("ChartSecondaryAxisYAutoRange", typeof(Ribbon), Localize.Me("Auto Range"), null, null, Localize.Me("Set auto range property.")));
            }
        }

        private static RibbonCommand chartSecondaryAxisYRangeFromZero;
        public static RibbonCommand ChartSecondaryAxisYRangeFromZero
        {
            get
            {
                // Secondary Y range-from-zero command, cached in its own field.
                return chartSecondaryAxisYRangeFromZero ?? (chartSecondaryAxisYRangeFromZero = new RibbonCommand("ChartSecondaryAxisYRangeFromZero", typeof(Ribbon), Localize.Me("Range from zero"), null, null, Localize.Me("The axis range starts from zero.")));
            }
        }

        private static RibbonCommand chartSecondaryAxisYLogarithmic;
        public static RibbonCommand ChartSecondaryAxisYLogarithmic
        {
            get
            {
                // Secondary Y logarithmic command, separate from the primary Y one.
                return chartSecondaryAxisYLogarithmic ?? (chartSecondaryAxisYLogarithmic = new RibbonCommand("ChartSecondaryAxisYLogarithmic", typeof(Ribbon), Localize.Me("Logarithmic Axis"), null, null, Localize.Me("Use logarithmic range.")));
            }
        }

        private static RibbonCommand chartSecondaryAxisYMinimum;
        public static RibbonCommand ChartSecondaryAxisYMinimum
        {
            get
            {
                // Secondary Y minimum command; like the primary one it only carries label and
                // description.
                return chartSecondaryAxisYMinimum ?? (chartSecondaryAxisYMinimum = new RibbonCommand("ChartSecondaryAxisYMinimum", typeof(Ribbon), Localize.Me("Minimum Value"), null, null, Localize.Me("Set the minimum value for the axis.")));
            }
        }

        private static RibbonCommand chartSecondaryAxisYMaximum;
        public static RibbonCommand ChartSecondaryAxisYMaximum
        {
            get
            {
                // Secondary Y maximum command, paired with the minimum above.
                return chartSecondaryAxisYMaximum ?? (chartSecondaryAxisYMaximum = new RibbonCommand("ChartSecondaryAxisYMaximum", typeof(Ribbon), Localize.Me("Maximum Value"), null, null, Localize.Me("Set the maximum value for the axis.")));
            }
        }

        private static RibbonCommand chartSecondaryAxisYUnit;
        public static RibbonCommand ChartSecondaryAxisYUnit
        {
            get
            {
                // Last secondary Y range command; after it come the marker label commands.
                return chartSecondaryAxisYUnit ?? (chartSecondaryAxisYUnit = new RibbonCommand("ChartSecondaryAxisYUnit", typeof(Ribbon), Localize.Me("Unit"), null, null, Localize.Me("Set the unit range for the axis's values.")));
            }
        }

        private static RibbonCommand markerColorBasedOnSeriesColor;
        public static RibbonCommand MarkerColorBasedOnSeriesColor
        {
            get
            {
                // The name string starts lowercase, unlike the property name, as with chartTheme
                // and chartMarkerStyle; match it exactly when using the name.
                return markerColorBasedOnSeriesColor ?? (markerColorBasedOnSeriesColor = new RibbonCommand("markerColorBasedOnSeriesColor", typeof(Ribbon), Localize.Me("Markers Color Based On Series Color"), null, null, Localize.Me("Automatically set the markers color based on series color.")));
            }
        }

        private static RibbonCommand markerCurrency;
        public static RibbonCommand MarkerCurrency
        {
            get
            {
                // Marker label counterpart of the axis Currency commands: named Currency, labeled
                // Prefix, with its own instance.
                return markerCurrency ?? (markerCurrency = new RibbonCommand("MarkerCurrency", typeof(Ribbon), Localize.Me("Prefix"), null, null, Localize.Me("Set the prefix string.")));
            }
        }

        private static RibbonCommand markerPostfix;
        public static RibbonCommand MarkerPostfix
        {
            get
            {
                // Marker label postfix, separate from both axis postfix commands.
                return markerPostfix ?? (markerPostfix = new RibbonCommand("MarkerPostfix", typeof(Ribbon), Localize.Me("Postfix"), null, null, Localize.Me("Set the postfix string.")));
            }
        }

        private static RibbonCommand markerAngle;
        public static RibbonCommand MarkerAngle
        {
            get
            {
                // Sets the rotation of marker labels, distinct from the axis angle commands.
                return markerAngle ?? (markerAngle = new RibbonCommand("MarkerAngle", typeof(Ribbon), Localize.Me("Angle"), null, null, Localize.Me("Set the rotation for the marker labels.")));
            }
        }

        private static RibbonCommand markerDecimalNumber;
        public static RibbonCommand MarkerDecimalNumber
        {
            get
            {
                // Its description differs slightly from the axis decimal commands, but it is built
                // the same way with no images.
                return markerDecimalNumber ?? (markerDecimalNumber = new RibbonCommand("MarkerDecimalNumber", typeof(Ribbon), Localize.Me("Decimal Number"), null, null, Localize.Me("Set the decimal number format.")));
            }
        }

        private static RibbonCommand markerThousandSeparator;
        public static RibbonCommand MarkerThousandSeparator
        {
            get
            {
                // Marker thousand separator, cached like every other command in this class on
                // first read.
                return markerThousandSeparator ?? (markerThousandSeparator = new RibbonCommand("MarkerThousandSeparator", typeof(Ribbon), Localize.Me("Thousand Separator"), null, null, Localize.Me("Set the thousand separator string format.")));
            }
        }

        private static RibbonCommand markerPercentage;
        public static RibbonCommand MarkerPercentage
        {
            get
            {
                // Last command in the class; like the rest it is created on first read of the
                // property and reused on every later read.
                return markerPercentage ?? (markerPercentage = new RibbonCommand("MarkerPercentage", typeof(Ribbon), Localize.Me("Percentage"), null, null, Localize.Me("Set the percentage string format.")));
            }
        }   
    }

}
