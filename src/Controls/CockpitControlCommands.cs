/*
 * Supplies the ribbon commands for cockpit controls as static RibbonCommand instances that are
 * created lazily. Each public property checks its private backing field, builds the command on the
 * first read and caches it. Every later read returns the same object, so all ribbon items and
 * handlers that refer to a property share one command. Each command gets a string name, the Ribbon
 * type as owner, and a label and description passed through Localize.Me. Each also gets either two
 * image paths or two nulls, except EnableAlertsDesaturation, which has no image or description
 * arguments.
 */
using System;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardUtilities;
using BoardUtilities.Globalization;


namespace BoardToolbox.Controls
{
    public class CockpitControlCommands
    {

        #region Static Members and functionality

        /// <summary>
        /// Each backing field stays null until its property is first read; the getters only ever
        /// assign it once, and nothing in this class resets it.
        /// </summary>
        private static RibbonCommand m_StretchCanvasCommand = null;
        private static RibbonCommand m_KeepRatio = null;
        private static RibbonCommand _DisableBackgroundFillingCommand = null;
        private static RibbonCommand m_Reverse = null;
        private static RibbonCommand m_AutoArrange = null;
        private static RibbonCommand m_GaugeSize = null;
        private static RibbonCommand m_GaugeType = null;
        private static RibbonCommand m_SameSize = null;
        private static RibbonCommand m_ScaleMax = null;
        private static RibbonCommand m_ScaleMin = null;
        private static RibbonCommand m_ArrangeCockpits = null;
        private static RibbonCommand _enableAlertsDesaturation = null;

        public static RibbonCommand Reverse
        {
            get
            {
                // The command is built on the first read, and the two nulls leave it without
                // images.
                if (m_Reverse == null)
                    m_Reverse = new RibbonCommand("Reverse", typeof(Ribbon), Localize.Me("Reverse"), null, null, Localize.Me("Flip horizontal the cockpit."));

                return m_Reverse;
            }
        }

        public static RibbonCommand AutoArrange
        {
            get
            {
                if (m_AutoArrange == null)
                    m_AutoArrange = new RibbonCommand("AutoArrange", typeof(Ribbon), Localize.Me("Auto Arrange"), null, null, Localize.Me("Enable the auto arrange of cockpits."));

                return m_AutoArrange;
            }
        }

        public static RibbonCommand GaugeSize
        {
            get
            {
                // Both image arguments receive the same pack URI, made by joining the
                // WorkspaceIcons/16 folder path in the BoardUILibrary assembly with the Tools.png
                // file name.
                if (m_GaugeSize == null)
                    m_GaugeSize = new RibbonCommand("GaugeSize", typeof(Ribbon), Localize.Me("Gauge Size %"),
                        "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/16/" + "Tools.png",
                        "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/16/" + "Tools.png", Localize.Me("Change the size of all cockpits."));

                return m_GaugeSize;
            }
        }

        public static RibbonCommand GaugeType
        {
            get
            {
                if (m_GaugeType == null)
                    m_GaugeType = new RibbonCommand("GaugeType", typeof(Ribbon), Localize.Me("Type"), null, null, Localize.Me("Choose the cockpit type."));

                return m_GaugeType;
            }
        }

        public static RibbonCommand SameSize
        {
            get
            {
                if (m_SameSize == null)
                    m_SameSize = new RibbonCommand("SameSize", typeof(Ribbon), Localize.Me("Synchronize size"), null, null, Localize.Me("Changing the size of one cockpit will be propagate to all."));

                return m_SameSize;
            }
        }

        public static RibbonCommand KeepRatio
        {
            get
            {
                // KeepRatio and StretchCanvasCommand are separate commands whose descriptions both
                // concern resizing the cockpit area, and each caches its own instance.
                if (m_KeepRatio == null)
                    m_KeepRatio = new RibbonCommand("KeepRatio", typeof(Ribbon), Localize.Me("Keep Ratio"), null, null, Localize.Me("Keep the same ratio when cockpit area is resized."));

                return m_KeepRatio;
            }
        }

        public static RibbonCommand StretchCanvasCommand
        {
            get
            {
                if (m_StretchCanvasCommand == null)
                    m_StretchCanvasCommand = new RibbonCommand("StretchCanvasCommand", typeof(Ribbon), Localize.Me("Stretch Canvas"), null, null, Localize.Me("Stretch the canvas when cockpit area is resized."));

                return m_StretchCanvasCommand;
            }
        }

        public static RibbonCommand DisableBackgroundFillingCommand
        {
            get
            {
                // This backing field uses an underscore prefix instead of m_, but it follows the
                // same create-once pattern as the others.
                if (_DisableBackgroundFillingCommand == null)
                    _DisableBackgroundFillingCommand = new RibbonCommand("DisableBackgroundFillingCommand", typeof(Ribbon), Localize.Me("Disable Background Filling"), null, null, Localize.Me("Disable the filling of the background when using alerts."));

                return _DisableBackgroundFillingCommand;
            }
        }


        public static RibbonCommand ScaleMax
        {
            get
            {
                if (m_ScaleMax == null)
                    m_ScaleMax = new RibbonCommand("ScaleMax", typeof(Ribbon), Localize.Me("Max range"), null, null, Localize.Me("Set the max value."));

                return m_ScaleMax;
            }
        }

        public static RibbonCommand ScaleMin
        {
            get
            {
                // ScaleMin mirrors ScaleMax as a command with text only, and its label and
                // description name the lower bound instead of the upper one.
                if (m_ScaleMin == null)
                    m_ScaleMin = new RibbonCommand("ScaleMin", typeof(Ribbon), Localize.Me("Min range"), null, null, Localize.Me("Set the min value."));

                return m_ScaleMin;
            }
        }


        public static RibbonCommand ArrangeCockpits
        {
            get
            {
                // As in GaugeSize, both image arguments get one path, here written inline as a
                // single literal that points at Refresh.png.
                if (m_ArrangeCockpits == null)
                    m_ArrangeCockpits = new RibbonCommand("ArrangeCockpits", typeof(Ribbon), Localize.Me("Arrange"),
                        "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/16/Refresh.png",
                        "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/16/Refresh.png", Localize.Me("Force the rearrange of all cockpits."));

                return m_ArrangeCockpits;
            }
        }

        public static RibbonCommand EnableAlertsDesaturation
        {
            get
            {
                // Uses the shorter constructor with only name, owner type and label, so unlike the
                // others this command has no images and no description.
                if (_enableAlertsDesaturation == null)
                    _enableAlertsDesaturation = new RibbonCommand("EnableAlertsDesaturation", typeof(Ribbon), Localize.Me("Desaturate alerts"));

                return _enableAlertsDesaturation;
            }
        }
        #endregion

        #region "Ribbon Commands"

        /// <summary>
        /// In this region each backing field is declared next to its property, but the lazy
        /// creation works the same way as in the region above.
        /// </summary>
        private static RibbonCommand applyDefaultGaugeBrush = null;
        public static RibbonCommand ApplyDefaultGaugeBrush
        {
            get
            {
                // These image paths point into the BoardWorkspaceControl assembly instead of
                // BoardUILibrary, and both arguments use Shading16.png.
                if (applyDefaultGaugeBrush == null)
                    applyDefaultGaugeBrush = new RibbonCommand("ApplyDefaultGaugeBrush", typeof(Ribbon), Localize.Me("Color"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", Localize.Me("Apply the default gauge color."));
                
                return applyDefaultGaugeBrush;
            }
        }

        private static RibbonCommand applyGaugeBrush = null;
        public static RibbonCommand ApplyGaugeBrush
        {
            get
            {
                // Created without images, like the other commands that have text only, and its
                // label and description go through Localize.Me.
                if (applyGaugeBrush == null)
                    applyGaugeBrush = new RibbonCommand("ApplyGaugeBrush", typeof(Ribbon), Localize.Me("Border Color"), null, null, Localize.Me("Set the border color to transparent."));

                return applyGaugeBrush;
            }
        }
        #endregion
    }
}
