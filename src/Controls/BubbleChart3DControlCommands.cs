/*
 * A static catalogue of ribbon commands for a 3D bubble chart's settings: line colors, position
 * and visibility of the primary and secondary X and Y axes, the legend, and bubble labels and
 * colors. Every public property follows one lazy pattern. On first read it builds a RibbonCommand
 * from a name, typeof(Ribbon) as owner and the text returned by Localize.Me. It stores that
 * command in its private static field and returns the same instance on every later read. The
 * "Default" variants also pass two image URIs.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;

namespace BoardToolbox.Controls
{
    #region BubbleChart3DControlCommands
    /// <summary>
    /// Only static members are declared, so callers reach the commands through the type name rather
    /// than through an instance.
    /// </summary>
    public class BubbleChart3DControlCommands
    {
        #region Costanti

        /// <summary>
        /// Pack URI prefix into the BoardUILibrary assembly's Images/WorkspaceIcons folder;
        /// appending a file name forms a full resource URI. The command images below spell out full
        /// BoardWorkspaceControl URIs instead of using this prefix.
        /// </summary>
        public static readonly string IconsBaseDir = "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/";

        #endregion

        /// <summary>
        /// Backing cache for AxisXLineBackground. It is null until the getter first runs and then
        /// stays set for the lifetime of the static field.
        /// </summary>
        private static RibbonCommand axisXLineBackground;
        public static RibbonCommand AxisXLineBackground
        {
            get
            {
                // The null check makes creation lazy, so Localize.Me is called for this label only
                // on the first read. Every later read returns the cached object, so a
                // CommandBinding registered for it matches wherever the command is used.
                if (axisXLineBackground == null)
                {
                    // Arguments are the command name, the owning type and the display text; this
                    // line-color command is given no image.
                    axisXLineBackground = new RibbonCommand("AxisXLineBackground", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Line Axis X Color"));
                }
                return axisXLineBackground;
            }
        }

        private static RibbonCommand axisXLineDefaultBackground;
        public static RibbonCommand AxisXLineDefaultBackground
        {
            get
            {
                if (axisXLineDefaultBackground == null)
                {
                    // Default-background commands take the same three arguments plus two image
                    // URIs. Here both URIs point at the same shading PNG in BoardWorkspaceControl.
                    axisXLineDefaultBackground = new RibbonCommand("AxisXLineDefaultBackground", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Line X"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png");
                }
                return axisXLineDefaultBackground;
            }
        }

        private static RibbonCommand axisXValue;
        public static RibbonCommand AxisXValue
        {
            get
            {
                if (axisXValue == null)
                {
                    // Value commands such as this X position carry only a name, owner and label,
                    // using the three-argument constructor.
                    axisXValue = new RibbonCommand("AxisXValue", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("X Position"));
                }
                return axisXValue;
            }
        }

        private static RibbonCommand isAxisXVisible;
        public static RibbonCommand IsAxisXVisible
        {
            get
            {
                if (isAxisXVisible == null)
                {
                    // Built the same way as the value commands; nothing in this class marks a
                    // visibility command as a toggle or gives it a checked state.
                    isAxisXVisible = new RibbonCommand("IsAxisXVisible", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Show X Axis"));
                }
                return isAxisXVisible;
            }
        }

        private static RibbonCommand isLabelXVisible;
        public static RibbonCommand IsLabelXVisible
        {
            get
            {
                if (isLabelXVisible == null)
                {
                    // The axis label has its own command, separate from the axis itself, so the
                    // two can be handled independently.
                    isLabelXVisible = new RibbonCommand("IsLabelXVisible", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Show X Label"));
                }
                return isLabelXVisible;
            }
        }

        private static RibbonCommand secondaryAxisXLineBackground;
        public static RibbonCommand SecondaryAxisXLineBackground
        {
            get
            {
                if (secondaryAxisXLineBackground == null)
                {
                    // Secondary-axis commands repeat the primary pattern with their own static
                    // fields, so primary and secondary settings get distinct command instances.
                    secondaryAxisXLineBackground = new RibbonCommand("SecondaryAxisXLineBackground", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Line Secondary Axis X Color"));
                }
                return secondaryAxisXLineBackground;
            }
        }

        private static RibbonCommand secondaryAxisXLineDefaultBackground;
        public static RibbonCommand SecondaryAxisXLineDefaultBackground
        {
            get
            {
                if (secondaryAxisXLineDefaultBackground == null)
                {
                    secondaryAxisXLineDefaultBackground = new RibbonCommand("AxisXLineDefaultBackground", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Line Secondary X"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png");
                }
                return secondaryAxisXLineDefaultBackground;
            }
        }

        private static RibbonCommand isSecondaryAxisXVisible;
        public static RibbonCommand IsSecondaryAxisXVisible
        {
            get
            {
                if (isSecondaryAxisXVisible == null)
                {
                    // Its label text is what tells it apart from IsAxisXVisible in the ribbon.
                    isSecondaryAxisXVisible = new RibbonCommand("IsSecondaryAxisXVisible", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Show Secondary X Axis"));
                }
                return isSecondaryAxisXVisible;
            }
        }

        private static RibbonCommand isSecondaryLabelXVisible;
        public static RibbonCommand IsSecondaryLabelXVisible
        {
            get
            {
                if (isSecondaryLabelXVisible == null)
                {
                    isSecondaryLabelXVisible = new RibbonCommand("IsSecondaryLabelXVisible", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Show Secondary X Label"));
                }
                return isSecondaryLabelXVisible;
            }
        }

        private static RibbonCommand axisYLineBackground;
        public static RibbonCommand AxisYLineBackground
        {
            get
            {
                if (axisYLineBackground == null)
                {
                    // The Y-axis commands mirror the X-axis set field for field, differing only in
                    // the name and label strings.
                    axisYLineBackground = new RibbonCommand("AxisYLineBackground", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Line Axis Y Color"));
                }
                return axisYLineBackground;
            }
        }

        private static RibbonCommand axisYLineDefaultBackground;
        public static RibbonCommand AxisYLineDefaultBackground
        {
            get
            {
                if (axisYLineDefaultBackground == null)
                {
                    // Uses the same shading image pair as AxisXLineDefaultBackground.
                    axisYLineDefaultBackground = new RibbonCommand("AxisYLineDefaultBackground", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Line Y"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png");
                }
                return axisYLineDefaultBackground;
            }
        }

        private static RibbonCommand axisYValue;
        public static RibbonCommand AxisYValue
        {
            get
            {
                if (axisYValue == null)
                {
                    // The Y-axis counterpart of AxisXValue, with no image.
                    axisYValue = new RibbonCommand("AxisYValue", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Y Position"));
                }
                return axisYValue;
            }
        }

        private static RibbonCommand isAxisYVisible;
        public static RibbonCommand IsAxisYVisible
        {
            get
            {
                if (isAxisYVisible == null)
                {
                    isAxisYVisible = new RibbonCommand("IsAxisYVisible", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Show Y Axis"));
                }
                return isAxisYVisible;
            }
        }

        private static RibbonCommand isLabelYVisible;
        public static RibbonCommand IsLabelYVisible
        {
            get
            {
                if (isLabelYVisible == null)
                {
                    isLabelYVisible = new RibbonCommand("IsLabelYVisible", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Show Y Label"));
                }
                return isLabelYVisible;
            }
        }

        private static RibbonCommand secondaryAxisYLineBackground;
        public static RibbonCommand SecondaryAxisYLineBackground
        {
            get
            {
                if (secondaryAxisYLineBackground == null)
                {
                    // Its label is "Line Secondary Axis Y Color", matching the wording of the
                    // primary Y line-color label.
                    secondaryAxisYLineBackground = new RibbonCommand("SecondaryAxisYLineBackground", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Line Secondary Axis Y Color"));
                }
                return secondaryAxisYLineBackground;
            }
        }

        private static RibbonCommand secondaryAxisYLineDefaultBackground;
        public static RibbonCommand SecondaryAxisYLineDefaultBackground
        {
            get
            {
                if (secondaryAxisYLineDefaultBackground == null)
                {
                    secondaryAxisYLineDefaultBackground = new RibbonCommand("AxisYLineDefaultBackground", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Line Secondary Y"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png");
                }
                return secondaryAxisYLineDefaultBackground;
            }
        }

        private static RibbonCommand isSecondaryAxisYVisible;
        public static RibbonCommand IsSecondaryAxisYVisible
        {
            get
            {
                if (isSecondaryAxisYVisible == null)
                {
                    isSecondaryAxisYVisible = new RibbonCommand("IsSecondaryAxisYVisible", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Show Secondary Y Axis"));
                }
                return isSecondaryAxisYVisible;
            }
        }

        private static RibbonCommand isSecondaryLabelYVisible;
        public static RibbonCommand IsSecondaryLabelYVisible
        {
            get
            {
                if (isSecondaryLabelYVisible == null)
                {
                    isSecondaryLabelYVisible = new RibbonCommand("IsSecondaryLabelYVisible", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Show Secondary Y Label"));
                }
                return isSecondaryLabelYVisible;
            }
        }

        /// <summary>
        /// Backing cache for the legend background command, filled on first read like the axis
        /// fields.
        /// </summary>
        private static RibbonCommand legendBackground;
        public static RibbonCommand LegendBackground
        {
            get
            {
                if (legendBackground == null)
                {
                    // LegendBackground and LegendDefaultBackground get the same label text. They
                    // differ by name and by the image that only the default variant carries.
                    legendBackground = new RibbonCommand("LegendBackground", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Legend Background"));
                }
                return legendBackground;
            }
        }

        private static RibbonCommand legendDefaultBackground;
        public static RibbonCommand LegendDefaultBackground
        {
            get
            {
                if (legendDefaultBackground == null)
                {
                    legendDefaultBackground = new RibbonCommand("LegendDefaultBackground", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Legend Background"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png");
                }
                return legendDefaultBackground;
            }
        }

        private static RibbonCommand isLegendVisible;
        public static RibbonCommand IsLegendVisible
        {
            get
            {
                if (isLegendVisible == null)
                {
                    // Legend visibility is one command; the legend has no separate label toggle as
                    // the axes do.
                    isLegendVisible = new RibbonCommand("IsLegendVisible", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Show Legend"));
                }
                return isLegendVisible;
            }
        }

        private static RibbonCommand areBubbleTooltipVisibleInPrinting;
        public static RibbonCommand AreBubbleTooltipVisibleInPrinting
        {
            get
            {
                if (areBubbleTooltipVisibleInPrinting == null)
                {
                    // Bubble labels have two commands: this one for printing, and
                    // AreBubbleTooltipVisible for on-screen display, each with its own label text.
                    areBubbleTooltipVisibleInPrinting = new RibbonCommand("areBubbleTooltipVisibleInPrinting", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Print Bubble Label"));
                }
                return areBubbleTooltipVisibleInPrinting;
            }
        }

        private static RibbonCommand areBubbleTooltipVisible;
        public static RibbonCommand AreBubbleTooltipVisible
        {
            get
            {
                if (areBubbleTooltipVisible == null)
                {
                    areBubbleTooltipVisible = new RibbonCommand("areBubbleTooltipVisible", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Show Bubble Label"));
                }
                return areBubbleTooltipVisible;
            }
        }

        private static RibbonCommand bubbleColor;
        public static RibbonCommand BubbleColor
        {
            get
            {
                if (bubbleColor == null)
                {
                    // BubbleColor and BubbleDefaultColor follow the same pairing as the line and
                    // legend backgrounds: a plain command and a default variant with images.
                    bubbleColor = new RibbonCommand("BubbleColor", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Bubble Color"));
                }
                return bubbleColor;
            }
        }

        private static RibbonCommand bubbleDefaultColor;
        public static RibbonCommand BubbleDefaultColor
        {
            get
            {
                if (bubbleDefaultColor == null)
                {
                    // The last default variant; it too passes the shading PNG for both image
                    // arguments.
                    bubbleDefaultColor = new RibbonCommand("BubbleDefaultColor", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Bubble Color"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png");
                }
                return bubbleDefaultColor;
            }
        }
    }
    #endregion
}
