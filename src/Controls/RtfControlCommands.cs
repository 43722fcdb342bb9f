/*
 * Exposes shared ribbon commands for text formatting: font family, font size, text colour,
 * highlight colour and border colour. Each static property builds its RibbonCommand on first read
 * and caches it in a static field. All later reads, from any caller, get that same instance. Each
 * command gets a name, the Ribbon type as its second argument and a label from Localize.Me. Some
 * commands also get two image paths.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
    public class RtfControlCommands
    {
        /// <summary>
        /// These static fields are null until their property is first read, and they are not reset
        /// afterwards.
        /// </summary>
        static RibbonCommand toolboxControlFontFamily;
        static RibbonCommand toolboxControlFontSize;
        static RibbonCommand applyDefaultForeground,applyLastForeground,applyForeground;
        static RibbonCommand defaultHighlightText,lastHighlightText,highlightText;
        static RibbonCommand applyDefaultBorderBrush, applyBorderBrush;

        public static RibbonCommand ToolboxControlFontFamily
        {
            get
            {
                if (toolboxControlFontFamily == null)
                {
                    // Built on the first read only; every later read returns this cached instance.
                    toolboxControlFontFamily = new RibbonCommand("FontFamily", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Font Family"));
                }
                return toolboxControlFontFamily;
            }
        }

        public static RibbonCommand ToolboxControlFontSize
        {
            get
            {
                if (toolboxControlFontSize == null)
                {
                    // The same lazy pattern as the font-family command, with the name "FontSize".
                    toolboxControlFontSize = new RibbonCommand("FontSize", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Font Size"));
                }
                return toolboxControlFontSize;
            }
        }

        public static RibbonCommand ToolboxControlApplyDefaultForeground
        {
            get
            {
                if (applyDefaultForeground == null)
                {
                    // This command and ApplyLastForeground share the label and both images; only
                    // their command names tell them apart.
                    applyDefaultForeground = new RibbonCommand("ApplyDefaultForeground", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon),
                        Localize.Me("Font Color"),
                        "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/FontColor16.png",
                        "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/FontColor16.png");
                }
                return applyDefaultForeground;
            }
        }

        public static RibbonCommand ToolboxControlApplyLastForeground
        {
            get
            {
                if (applyLastForeground == null)
                {
                    applyLastForeground = new RibbonCommand("ApplyLastForeground", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon),
                        Localize.Me("Font Color"),
                        "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/FontColor16.png",
                        "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/FontColor16.png");
                }
                return applyLastForeground;
            }
        }

        public static RibbonCommand ToolboxControlApplyForeground
        {
            get
            {
                if (applyForeground == null)
                {
                    // Carries the label "Text Color" and no image paths, unlike the two foreground
                    // commands above.
                    applyForeground = new RibbonCommand("ApplyForeground", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Text Color"));
                }
                return applyForeground;
            }
        }

        public static RibbonCommand DefaultHighlightText
        {
            get
            {
                if (defaultHighlightText == null)
                {
                    // The two image paths differ here: the first is the font-colour image, the
                    // second the highlight image. LastHighlightText uses the same pair.
                    defaultHighlightText = new RibbonCommand("DefaultHighlightText", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon),
                        Localize.Me("Highlight Color"),
                        "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/FontColor16.png",
                        "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/TextHighlightColor16.png");
                }
                return defaultHighlightText;
            }
        }

        public static RibbonCommand LastHighlightText
        {
            get
            {
                if (lastHighlightText == null)
                {
                    lastHighlightText = new RibbonCommand("LastHighlightText", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon),
                        Localize.Me("Highlight Color"),
                        "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/FontColor16.png",
                        "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/TextHighlightColor16.png");
                }
                return lastHighlightText;
            }
        }

        public static RibbonCommand HighlightText
        {
            get
            {
                if (highlightText == null)
                {
                    // The plain highlight command has the same label as the two above but no
                    // images.
                    highlightText = new RibbonCommand("HighlightText", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Highlight Color"));
                }
                return highlightText;
            }
        }

        public static RibbonCommand ApplyDefaultBorderBrush
        {
            get
            {
                if (applyDefaultBorderBrush == null)
                {
                    // Both image paths point to the shading image.
                    applyDefaultBorderBrush = new RibbonCommand("ApplyDefaultBorderBrush", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon),
                        Localize.Me("Border Color"),
                        "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png",
                        "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png");
                }
                return applyDefaultBorderBrush;
            }
        }

        public static RibbonCommand ApplyBorderBrush
        {
            get
            {
                if (applyBorderBrush == null)
                {
                    // Uses the same localized label, "Text Color", as
                    // ToolboxControlApplyForeground; only the command name differs.
                    applyBorderBrush = new RibbonCommand("ApplyBorderBrush", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Text Color"));
                }
                return applyBorderBrush;
            }
        }
    }
}
