/*
 * Lazily creates and caches, in static fields, the fifteen RibbonCommand objects used by the
 * bubble chart tools: seven tool commands, three view commands (selection, reset zoom, re-center)
 * and five axis assignments (X, Y, Z, radius, color). Each getter builds its command on first
 * read, using a name equal to the property name, Ribbon as owner type, a localized label and one
 * image pack URI passed twice. Every later read returns that same instance. Because the label is
 * localized only at creation, a command keeps the text of whatever language was current when it
 * was first read.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;

using BoardUtilities.Globalization;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace BoardToolbox.Controls
{
    public class BubbleControlCommands
    {
        /// <summary>
        /// Tool commands, each null until its property is first read and then shared by every
        /// caller.
        /// </summary>
        static RibbonCommand bubblePointer;
        static RibbonCommand bubbleRubber;
        static RibbonCommand bubbleMagnifier;
        static RibbonCommand bubbleSelector;
        static RibbonCommand bubbleHideClusters;
        static RibbonCommand bubbleToggleClusterMode;
        static RibbonCommand bubbleKeep;

        /// <summary>
        /// Commands for selection and the zoom and position of the view.
        /// </summary>
        static RibbonCommand bubbleSelection;
        static RibbonCommand bubbleReset;
        static RibbonCommand bubbleRecenter;

        /// <summary>
        /// Commands that assign data to the chart's five dimensions.
        /// </summary>
        static RibbonCommand bubbleSetXAxis;
        static RibbonCommand bubbleSetYAxis;
        static RibbonCommand bubbleSetZAxis;
        static RibbonCommand bubbleSetRadiusAxis;
        static RibbonCommand bubbleSetColorAxis;

        public static RibbonCommand BubblePointer
        {
            get
            {
                if (bubblePointer == null)
                    bubblePointer = new RibbonCommand("BubblePointer", typeof(Ribbon), Localize.Me("Pointer"), "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/pointer.png", "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/pointer.png");

                return bubblePointer;
            }
        }
        public static RibbonCommand BubbleRubber
        {
            get
            {
                // Rubber's icon is selector.png from BoardToolbox, while BubbleSelector below uses
                // move.png from BoardUILibrary, so the image file names do not follow the property
                // names.
                if (bubbleRubber == null)
                    bubbleRubber = new RibbonCommand("BubbleRubber", typeof(Ribbon), Localize.Me("Rubber"), "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/selector.png", "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/selector.png");

                return bubbleRubber;
            }
        }
        public static RibbonCommand BubbleMagnifier
        {
            get
            {
                // The magnifier icon is the file lente.png in the bubble chart image folder.
                if (bubbleMagnifier == null)
                    bubbleMagnifier = new RibbonCommand("BubbleMagnifier", typeof(Ribbon), Localize.Me("Magnifier"), "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/lente.png", "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/lente.png");

                return bubbleMagnifier;
            }
        }
        public static RibbonCommand BubbleSelector
        {
            get
            {
                // Unlike the tool commands above it, this one takes its icon from the
                // BoardUILibrary assembly's shared images instead of the bubble chart folder.
                if (bubbleSelector == null)
                    bubbleSelector = new RibbonCommand("BubbleSelector", typeof(Ribbon), Localize.Me("Selector"), "pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/move.png", "pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/move.png");

                return bubbleSelector;
            }
        }
        public static RibbonCommand BubbleHideClusters
        {
            get
            {
                // A single command covers both showing and hiding clusters, and its label names
                // both actions.
                if (bubbleHideClusters == null)
                    bubbleHideClusters = new RibbonCommand("BubbleHideClusters", typeof(Ribbon), Localize.Me("Show/Hide Clusters"), "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/hidecluster.png", "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/hidecluster.png");

                return bubbleHideClusters;
            }
        }
        public static RibbonCommand BubbleToggleClusterMode
        {
            get
            {
                if (bubbleToggleClusterMode == null)
                    bubbleToggleClusterMode = new RibbonCommand("BubbleToggleClusterMode", typeof(Ribbon), Localize.Me("Toggle Cluster Mode"), "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/deopt.png", "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/deopt.png");

                return bubbleToggleClusterMode;
            }
        }
        public static RibbonCommand BubbleKeep
        {
            get
            {
                // The name says Keep, but the label describes hiding the unselected bubbles, which
                // is the same result seen from the other side.
                if (bubbleKeep == null)
                    bubbleKeep = new RibbonCommand("BubbleKeep", typeof(Ribbon), Localize.Me("Hide Unselected Bubbles"), "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/keep.png", "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/keep.png");

                return bubbleKeep;
            }
        }

        public static RibbonCommand BubbleSelection
        {
            get
            {
                // Labeled as an instruction to select and drawn with BoardUILibrary's
                // select_normal.png.
                if (bubbleSelection == null)
                    bubbleSelection = new RibbonCommand("BubbleSelection", typeof(Ribbon), Localize.Me("Make Your Selection"), "pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/select_normal.png", "pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/select_normal.png");

                return bubbleSelection;
            }
        }
        public static RibbonCommand BubbleReset
        {
            get
            {
                // The name says Reset, and the label and the unzoom.png icon narrow that to
                // resetting the zoom.
                if (bubbleReset == null)
                    bubbleReset = new RibbonCommand("BubbleReset", typeof(Ribbon), Localize.Me("Reset Zoom"), "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/unzoom.png", "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/unzoom.png");

                return bubbleReset;
            }
        }
        public static RibbonCommand BubbleRecenter
        {
            get
            {
                // The re-center command uses crosshair.png from the bubble chart image folder.
                if (bubbleRecenter == null)
                    bubbleRecenter = new RibbonCommand("BubbleRecenter", typeof(Ribbon), Localize.Me("Re-center"), "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/crosshair.png", "pack://application:,,,/BoardToolbox;component/BoardToolboxControls/BubbleChart3D/BubbleChart/images/crosshair.png");

                return bubbleRecenter;
            }
        }

        public static RibbonCommand BubbleSetXAxis
        {
            get
            {
                // All five axis commands use short labels ("X", "Y", "Z", "Radius", "Color") and
                // take their icons from BoardUILibrary's common images.
                if (bubbleSetXAxis == null)
                    bubbleSetXAxis = new RibbonCommand("BubbleSetXAxis", typeof(Ribbon), Localize.Me("X"), "pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/x.png", "pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/x.png");

                return bubbleSetXAxis;
            }
        }
        public static RibbonCommand BubbleSetYAxis
        {
            get
            {
                if (bubbleSetYAxis == null)
                    bubbleSetYAxis = new RibbonCommand("BubbleSetYAxis", typeof(Ribbon), Localize.Me("Y"), "pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/y.png", "pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/y.png");

                return bubbleSetYAxis;
            }
        }
        public static RibbonCommand BubbleSetZAxis
        {
            get
            {
                if (bubbleSetZAxis == null)
                    bubbleSetZAxis = new RibbonCommand("BubbleSetZAxis", typeof(Ribbon), Localize.Me("Z"), "pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/z.png", "pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/z.png");

                return bubbleSetZAxis;
            }
        }
        public static RibbonCommand BubbleSetRadiusAxis
        {
            get
            {
                // The radius axis uses size.png, which does not match its label.
                if (bubbleSetRadiusAxis == null)
                    bubbleSetRadiusAxis = new RibbonCommand("BubbleSetRadiusAxis", typeof(Ribbon), Localize.Me("Radius"), "pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/size.png", "pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/size.png");

                return bubbleSetRadiusAxis;
            }
        }
        public static RibbonCommand BubbleSetColorAxis
        {
            get
            {
                // The color axis uses color_wheel.png from the same shared image folder.
                if (bubbleSetColorAxis == null)
                    bubbleSetColorAxis = new RibbonCommand("BubbleSetColorAxis", typeof(Ribbon), Localize.Me("Color"), "pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/color_wheel.png", "pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/color_wheel.png");

                return bubbleSetColorAxis;
            }
        }
    }
}
