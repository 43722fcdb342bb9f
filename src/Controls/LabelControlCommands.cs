/*
 * Supplies the ribbon commands used to configure labels: caption, tooltip, corner radius, border
 * thickness and six text alignments. Each static property builds its RibbonCommand on the first
 * get, stores it in the matching static field and returns that same instance on every later get,
 * so all callers share one object per command. Label and tooltip texts pass through Localize.Me
 * when the command is built. The caption, tooltip, radius and thickness commands carry no image,
 * while the alignment commands take an icon path from the "32/" folder under
 * WorkspaceCommands.IconsBaseDir.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardClientLibrary;
using BoardUtilities.Globalization;
using System.Windows.Controls;
using System.Windows.Media;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Holds no instance state; every member is static, so the class is used only through its
    /// properties.
    /// </summary>
    public class LabelControlCommands
    {       
        #region campi di gestione

        /// <summary>
        /// Backing fields for the lazily created commands; each stays null until its property is
        /// first read, and is then never reset.
        /// </summary>
        private static RibbonCommand labelCaption;
        private static RibbonCommand labelToolTip;
        private static RibbonCommand cornerRadius;
        private static RibbonCommand borderThick;
        private static RibbonCommand alignLefts;
        private static RibbonCommand alignCenters;
        private static RibbonCommand alignRights;
        private static RibbonCommand alignTops;
        private static RibbonCommand alignMiddles;
        private static RibbonCommand alignBottoms;      

        #endregion campi di gestione

        #region proprietà di gestione

        /// <summary>
        /// Label caption
        /// </summary>
        public static RibbonCommand LabelCaption
        {
            get
            {
                // The ?? with an assignment creates and stores the command only while the field is
                // null; afterwards the cached one is returned. The string "LabelCaption" is the
                // command's name, typeof(Ribbon) its owner type, followed by the label and the
                // tooltip text.
                return labelCaption ?? (labelCaption = new RibbonCommand("LabelCaption",
                                                                              typeof(Ribbon),
                                                                              Localize.Me("Caption"),
                                                                              (ImageSource)null,
                                                                              (ImageSource)null,
                                                                              Localize.Me("Insert the Label caption.")));
            }
        }

        /// <summary>
        /// Label tooltip
        /// </summary>
        public static RibbonCommand LabelToolTip
        {
            get
            {
                // Same lazy pattern as LabelCaption; the null ImageSource casts choose the
                // constructor that takes images rather than paths, leaving the command without any
                // image.
                return labelToolTip ?? (labelToolTip = new RibbonCommand("LabelToolTip",
                                                                              typeof(Ribbon),
                                                                              Localize.Me("ToolTip"),
                                                                              (ImageSource)null,
                                                                              (ImageSource)null,
                                                                              Localize.Me("Insert the Label tooltip.")));
            }
        }

        /// <summary>
        /// Gestione raggio degli angoli
        /// </summary>
        public static RibbonCommand CornerRadius
        {
            get
            {
                // The tooltip gives the order the radius values are expected in: top left, top
                // right, bottom right, bottom left, the same order as the WPF CornerRadius
                // constructor.
                return cornerRadius ?? (cornerRadius = new RibbonCommand("CornerRadius",
                                                                              typeof(Ribbon),
                                                                              Localize.Me("Radius"),
                                                                              (ImageSource)null,
                                                                              (ImageSource)null,
                                                                              Localize.Me("Set the corner radius (top left, top right, bottom right, bottom left).")));
            }
        }

        /// <summary>
        /// Gestione spessore del bordo
        /// </summary>
        public static RibbonCommand BorderThick
        {
            get
            {
                // The tooltip lists thickness values as left, top, right, bottom, matching the
                // order of the WPF Thickness constructor.
                return borderThick ?? (borderThick = new RibbonCommand("BorderThick",
                                                                              typeof(Ribbon),
                                                                              Localize.Me("Thickness"),
                                                                              (ImageSource)null,
                                                                              (ImageSource)null,
                                                                              Localize.Me("Set the border thickness (left, top, right, bottom).")));
            }
        }

        /// <summary>
        /// Gestisce l'allineamento a sinistra del testo della Label
        /// </summary>
        public static RibbonCommand AlignLefts
        {
            get
            {
                // Alignment commands pass a path built from IconsBaseDir plus a "32/" file name
                // where the other commands pass an image, with null for the second image argument.
                return alignLefts ?? (alignLefts = new RibbonCommand("AlignLefts",
                                                                           typeof(Ribbon),
                                                                           Localize.Me("Left"),
                                                                           WorkspaceCommands.IconsBaseDir + "32/Text-Align-Left.png",
                                                                           null,
                                                                           Localize.Me("Align the content to the left of the object.")));
            }
        }

        /// <summary>
        /// Gestisce l'allineamento al centro del testo della Label
        /// </summary>
        public static RibbonCommand AlignCenters
        {
            get
            {
                // Labeled "Center" for horizontal centering; its vertical counterpart is
                // AlignMiddles, labeled "Middle".
                return alignCenters ?? (alignCenters = new RibbonCommand("AlignCenters",
                                                                              typeof(Ribbon),
                                                                              Localize.Me("Center"),
                                                                              WorkspaceCommands.IconsBaseDir + "32/Text-Align-Centre.png",
                                                                              null,
                                                                              Localize.Me("Align the content to the center of the object.")));
            }
        }

        /// <summary>
        /// Gestisce l'allineamento a destra del testo della Label
        /// </summary>
        public static RibbonCommand AlignRights
        {
            get
            {
                // Localize.Me runs only when the command is first built; later reads reuse the
                // texts produced at that time.
                return alignRights ?? (alignRights = new RibbonCommand("AlignRights",
                                                                             typeof(Ribbon),
                                                                             Localize.Me("Right"),
                                                                             WorkspaceCommands.IconsBaseDir + "32/Text-Align-Right.png",
                                                                             null,
                                                                             Localize.Me("Align the content to the right of the object.")));
            }
        }

        /// <summary>
        /// Gestisce l'allineamento top del testo della Label
        /// </summary>
        public static RibbonCommand AlignTops
        {
            get
            {
                // Top, middle and bottom form the vertical set, alongside the left, center and
                // right horizontal set above.
                return alignTops ?? (alignTops = new RibbonCommand("AlignTops",
                                                                         typeof(Ribbon),
                                                                         Localize.Me("Top"),
                                                                         WorkspaceCommands.IconsBaseDir + "32/Text-Align-Top.png",
                                                                         null,
                                                                         Localize.Me("Align the content to the top of the object.")));
            }
        }

        /// <summary>
        /// Gestisce l'allineamento middle del testo della Label
        /// </summary>
        public static RibbonCommand AlignMiddles
        {
            get
            {
                // Uses "Text-Align-Centre2.png", a separate file from the horizontal center icon.
                return alignMiddles ?? (alignMiddles = new RibbonCommand("AlignMiddles",
                                                                               typeof(Ribbon),
                                                                               Localize.Me("Middle"),
                                                                               WorkspaceCommands.IconsBaseDir + "32/Text-Align-Centre2.png",
                                                                               null,
                                                                               Localize.Me("Align the content to the middle of the object.")));
            }
        }

        /// <summary>
        /// Gestisce l'allineamento bottom del testo della Label
        /// </summary>
        public static RibbonCommand AlignBottoms
        {
            get
            {
                // As with every property here, reading AlignBottoms more than once returns the
                // same command object.
                return alignBottoms ?? (alignBottoms = new RibbonCommand("AlignBottoms",
                                                                               typeof(Ribbon),
                                                                               Localize.Me("Bottom"),
                                                                               WorkspaceCommands.IconsBaseDir + "32/Text-Align-Bottom.png",
                                                                               null,
                                                                               Localize.Me("Align the content to the bottom of the object.")));
            }
        }        

        #endregion proprietà di gestione        
    }
}
