/*
 * Holds the ribbon commands that the toolbox configuration controls bind to, with one static
 * property per command. Each property reads a private static field. The first time it finds that
 * field null, it builds a RibbonCommand owned by the Ribbon type with a name, localized text and,
 * for some commands, images, and it returns that same instance on every later read. Controls such
 * as MasterLayoutConfigurationControl register CommandBindings against these instances, so a
 * binding matches only when it uses the property rather than building its own command. No command
 * logic runs here; handling is left to the binding controls.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardClientLibrary;
using BoardUILibrary;
using BoardUtilities.Globalization;
using System;
using System.Windows.Media;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Included here Commands shared by the toolbox configuration controls.
    /// </summary>
    public class SharedControlCommands
    {
	    /// <summary>
	    /// Backing field for the lazily built command; it stays null until the property is first
	    /// read, and every field below follows the same pattern.
	    /// </summary>
	    private static RibbonCommand applyDefaultHeaderBrush = null;
	    /// <summary>
        /// Gets the Apply default header brush command.
        /// </summary>
	    public static RibbonCommand ApplyDefaultHeaderBrush
	    {
		    get
		    {
			    // Because of this null check, the constructor and its Localize.Me call run on the
			    // first read only, so the localized text is fixed at that moment and the field is
			    // never reassigned.
			    if (applyDefaultHeaderBrush == null)
			    {
                    // Only a name, the owner type and one localized string are passed, so this
                    // command gets no images.
                    applyDefaultHeaderBrush = new RibbonCommand("ApplyDefaultHeaderBrush", typeof(Ribbon), Localize.Me("Apply the default color to the headers"));
			    }
			    return SharedControlCommands.applyDefaultHeaderBrush;
		    }
	    }
	
	    private static RibbonCommand applyHeaderBrush = null;
	    /// <summary>
        /// Gets the Apply header brush command.
        /// </summary>
	    public static RibbonCommand ApplyHeaderBrush
	    {
		    get
		    {
			    if (applyHeaderBrush == null)
			    {
				    // Same three-argument form as ApplyDefaultHeaderBrush; the two header commands
				    // differ only in name and text, so handlers tell them apart by the command
				    // instance.
				    applyHeaderBrush = new RibbonCommand("ApplyHeaderBrush", typeof(Ribbon), Localize.Me("Change the color to the headers"));
			    }
			    return SharedControlCommands.applyHeaderBrush;
		    }
	    }
	
	    private static RibbonCommand themeSelector = null;

	    /// <summary>
        /// Gets the Screen properties theme selector command.
        /// </summary>
	    public static RibbonCommand ThemeSelector
	    {
		    get
		    {
			    if (themeSelector == null)
			    {
					// The null literals are cast to ImageSource so the compiler picks the overload
					// taking image objects; an uncast null in both places could also match the
					// overload taking path strings.
					themeSelector = new RibbonCommand("ThemeSelector", typeof(Ribbon), Localize.Me("Theme"), (ImageSource)null, (ImageSource)null, Localize.Me("Choose the theme."));	    
			    }
			    return SharedControlCommands.themeSelector;
		    }
	    }
	
	    private static RibbonCommand applyDefaultBorderBrush = null;
	    /// <summary>
        /// Gets the Apply default border brush command.
        /// </summary>
	    public static RibbonCommand ApplyDefaultBorderBrush
	    {
		    get
		    {
			    if (applyDefaultBorderBrush == null)
			    {
			        // Both image arguments are the same pack URI into the BoardWorkspaceControl
			        // assembly, so the large and small images come from one file.
			        applyDefaultBorderBrush = new RibbonCommand("ApplyDefaultBorderBrush", typeof(Ribbon), Localize.Me("Color"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", Localize.Me("Apply the default border color."));
			    }
			    return SharedControlCommands.applyDefaultBorderBrush;
		    }
	    }
	
	    private static RibbonCommand applyBorderBrush = null;
	    /// <summary>
        /// Gets the Apply border brush command.
        /// </summary>
	    public static RibbonCommand ApplyBorderBrush
	    {
		    get
		    {
			    if (applyBorderBrush == null)
			    {
					// Uses the ImageSource overload with no images, like ThemeSelector; the label
					// and description are separate localized strings.
					applyBorderBrush = new RibbonCommand("ApplyBorderBrush", typeof(Ribbon), Localize.Me("Border Color"), (ImageSource)null, (ImageSource)null, Localize.Me("Set the border color to transparent."));
			    }
			    return SharedControlCommands.applyBorderBrush;
		    }
	    }	

        private static RibbonCommand controlFormattedProperties = null;


        public static RibbonCommand ControlFormattedProperties
        {
            get
            {
                if (controlFormattedProperties == null)
                {
                    // Text is a label for the part selector plus a description; no images, through
                    // the ImageSource overload.
                    controlFormattedProperties = new RibbonCommand("ControlFormattedProperties", typeof(Ribbon), Localize.Me("Object to format"), (ImageSource)null, (ImageSource)null, Localize.Me("Choose the part of the control you want to format."));
                }
                return controlFormattedProperties;
            }
        }

        private static RibbonCommand toolboxControlFontFamily = null;

        /// <summary>
        /// Gets the Screen properties font family command.
        /// </summary>
        public static RibbonCommand ToolboxControlFontFamily
        {
            get
            {
                if (toolboxControlFontFamily == null)
                {
                    // The command name is "FontFamily" rather than the property name, so anything
                    // that matches this command by name must use that string.
                    toolboxControlFontFamily = new RibbonCommand("FontFamily", typeof(Ribbon), Localize.Me("Font Family"), (ImageSource)null, (ImageSource)null, Localize.Me("Select the font family."));
                }
                return SharedControlCommands.toolboxControlFontFamily;
            }
        }

        private static RibbonCommand toolboxControlFontSize = null;

        /// <summary>
        /// Gets the Screen properties font size command.
        /// </summary>
        public static RibbonCommand ToolboxControlFontSize
        {
            get
            {
                if (toolboxControlFontSize == null)
                {
                    // As with the font family command, the name is "FontSize" rather than the
                    // property name.
                    toolboxControlFontSize = new RibbonCommand("FontSize", typeof(Ribbon), Localize.Me("Font Size"), (ImageSource)null, (ImageSource)null, Localize.Me("Select the font size."));
                }
                return SharedControlCommands.toolboxControlFontSize;
            }
        }

	    private static RibbonCommand applyDefaultForeground = null;

	    /// <summary>
        /// Gets the Apply default text brush command.
        /// </summary>
	    public static RibbonCommand ToolboxControlApplyDefaultForeground
	    {
		    get
		    {
			    if (applyDefaultForeground == null)
			    {
					// Both images point to the same pack URI, as with the default brush commands
					// above.
					applyDefaultForeground = new RibbonCommand("ApplyDefaultForeground", typeof(Ribbon), Localize.Me("Font Color"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/FontColor16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/FontColor16.png", Localize.Me("Reset default font color."));
			    }
			    return SharedControlCommands.applyDefaultForeground;
		    }
	    }


        private static RibbonCommand applyTransparentForeground = null;

	    /// <summary>
	    /// Gets the Apply transparent foreground command.
	    /// </summary>
	    public static RibbonCommand ToolboxControlApplyTransparentForeground
	    {
		    get
		    {
			    if (applyTransparentForeground == null)
			    {
                    // Both image arguments share one pack URI into the BoardWorkspaceControl
                    // assembly.
                    applyTransparentForeground = new RibbonCommand("ApplyTransparentForeground", typeof(Ribbon), Localize.Me("Transparent"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/FormatPainter16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/FormatPainter16.png", Localize.Me("Set the font color to transparent."));
			    }
			    return SharedControlCommands.applyTransparentForeground;
		    }
	    }
	
	
	
		private static RibbonCommand applyForeground = null;

		/// <summary>
		/// Gets the Apply foreground command.
		/// </summary>
		public static RibbonCommand ToolboxControlApplyForeground
		{
			get
			{
				if (applyForeground == null)
				{
					// Built through the ImageSource overload with both images null.
					applyForeground = new RibbonCommand("ApplyForeground", typeof(Ribbon), Localize.Me("Text Color"), (ImageSource)null, (ImageSource)null, Localize.Me("Set the font color."));
				}
				return applyForeground;
			}
		}

		private static RibbonCommand descriptionText = null;

        /// <summary>
        /// Gets the Control description command.
        /// </summary>
        public static RibbonCommand DescriptionText
        {
            get
            {
                if (descriptionText == null)
                {
                    // Label and description only; the cast nulls select the ImageSource overload.
                    descriptionText = new RibbonCommand("DescriptionText", typeof(Ribbon), Localize.Me("Description"),  (ImageSource)null, (ImageSource)null, Localize.Me("Set the description for the selected control."));
                }
                return descriptionText;
            }
        }

		private static RibbonCommand toolTipText = null;

		/// <summary>
        /// Gets the Control tool tip command.
        /// </summary>
		public static RibbonCommand ToolTipText
		{
			get
			{
				if (toolTipText == null)
				{
					// Same form as DescriptionText: a label, no images and a description.
					toolTipText = new RibbonCommand("ToolTipText", typeof(Ribbon), Localize.Me("ToolTip"), (ImageSource)null, (ImageSource)null, Localize.Me("Insert the tooltip for the selected control."));
				}
				return toolTipText;
			}
		}


        private static RibbonCommand applyWidth = null;
		/// <summary>
		/// Gets the Width command.
		/// </summary>
		public static RibbonCommand ApplyWidth
		{
			get
			{
				if (applyWidth == null)
				{
                    // The "Width" label is also used by MakeSameWidth, so in code only the command
                    // instance or its name tells the two apart.
                    applyWidth = new RibbonCommand("ApplyWidth", typeof(Ribbon), Localize.Me("Width"), (ImageSource)null, (ImageSource)null, Localize.Me("Enter the width for the selected control."));
				}
				return applyWidth;
			}
		}
		private static RibbonCommand applyHeight = null;
		/// <summary>
		/// Gets the Height command.
		/// </summary>
		public static RibbonCommand ApplyHeight
		{
			get
			{
				if (applyHeight == null)
				{
					// Same form as ApplyWidth; its "Height" label is shared with MakeSameHeight.
					applyHeight = new RibbonCommand("ApplyHeight", typeof(Ribbon), Localize.Me("Height"), (ImageSource)null, (ImageSource)null, Localize.Me("Enter the height for the selected control."));
				}
				return applyHeight;
			}
		}


		private static RibbonCommand alignLefts = null;
		/// <summary>
		/// Gets the Align left command.
		/// </summary>
		public static RibbonCommand AlignLefts
		{
			get
			{
				if (alignLefts == null)
				{
					// The large image is IconsBaseDir plus "32/AlignLefts.png" and the small image
					// is a plain null. The first image argument is a string, which already fixes
					// the string overload, so the null needs no cast and no small image is set.
					alignLefts = new RibbonCommand("AlignLefts", typeof(Ribbon), Localize.Me("Lefts"), BoardClientLibrary.WorkspaceCommands.IconsBaseDir + "32/AlignLefts.png", null, Localize.Me("Align the selected objects to the left."));
				}
				return alignLefts;
			}
		}

		private static RibbonCommand alignCenters = null;
		/// <summary>
		/// Gets the Align center command.
		/// </summary>
		public static RibbonCommand AlignCenters
		{
			get
			{
				if (alignCenters == null)
				{
					// Same form as AlignLefts, with only the 32 folder image set.
					alignCenters = new RibbonCommand("AlignCenters", typeof(Ribbon), Localize.Me("Centers"), BoardClientLibrary.WorkspaceCommands.IconsBaseDir + "32/AlignCenters.png", null, Localize.Me("Align the selected objects in center."));
				}
				return alignCenters;
			}
		}

		private static RibbonCommand alignRights = null;
		/// <summary>
		/// Gets the Align right command.
		/// </summary>
		public static RibbonCommand AlignRights
		{
			get
			{
				if (alignRights == null)
				{
					// Same form as the other align commands, with only a large image from the 32
					// folder.
					alignRights = new RibbonCommand("AlignRights", typeof(Ribbon), Localize.Me("Rights"), BoardClientLibrary.WorkspaceCommands.IconsBaseDir + "32/AlignRights.png", null, Localize.Me("Align the selected objects to the right."));
				}
				return alignRights;
			}
		}

		private static RibbonCommand alignTops = null;
		/// <summary>
		/// Gets the Align top command.
		/// </summary>
		public static RibbonCommand AlignTops
		{
			get
			{
				if (alignTops == null)
				{
					// Same image pattern as the other align commands: only a 32 folder image.
					alignTops = new RibbonCommand("AlignTops", typeof(Ribbon), Localize.Me("Tops"), BoardClientLibrary.WorkspaceCommands.IconsBaseDir + "32/AlignTops.png", null, Localize.Me("Align top the selected objects to the top."));
				}
				return alignTops;
			}
		}

		private static RibbonCommand alignMiddles = null;
		/// <summary>
		/// Gets the Align middle command.
		/// </summary>
		public static RibbonCommand AlignMiddles
		{
			get
			{
				if (alignMiddles == null)
				{
					// Same image pattern as the other align commands: large image only.
					alignMiddles = new RibbonCommand("AlignMiddles", typeof(Ribbon), Localize.Me("Middles"), BoardClientLibrary.WorkspaceCommands.IconsBaseDir + "32/AlignMiddles.png", null, Localize.Me("Align the selected objects to the middle."));
				}
				return alignMiddles;
			}
		}

		private static RibbonCommand alignBottoms = null;
		/// <summary>
		/// Gets the Align bottom command.
		/// </summary>
		public static RibbonCommand AlignBottoms
		{
			get
			{
				if (alignBottoms == null)
				{
                    // Last of the six align commands; like the others it sets a 32 folder image
                    // and no small image.
                    alignBottoms = new RibbonCommand("AlignBottoms", typeof(Ribbon), Localize.Me("Bottoms"), BoardClientLibrary.WorkspaceCommands.IconsBaseDir + "32/AlignBottoms.png", null, Localize.Me("Align the selected objects to the bottom."));
				}
				return alignBottoms;
			}
		}

		private static RibbonCommand makeSameWidth = null;
		/// <summary>
        /// Sets the same width to all Selected Objects
		/// </summary>
		public static RibbonCommand MakeSameWidth
		{
			get
			{
				if (makeSameWidth == null)
				{
					// The large image comes from the 32 folder under
					// WorkspaceCommands.IconsBaseDir; the small image is null, as for the align
					// commands.
					makeSameWidth = new RibbonCommand("MakeSameWidth", typeof(Ribbon), Localize.Me("Width"), WorkspaceCommands.IconsBaseDir + "32/MakeSameWidth.png", null, Localize.Me("Set to selected objects the width of the biggest object."));
				}
				return makeSameWidth;
			}
		}

		private static RibbonCommand makeSameHeight = null;
		/// <summary>
        /// Sets the same height to all Selected Objects
		/// </summary>
		public static RibbonCommand MakeSameHeight
		{
			get
			{
				if (makeSameHeight == null)
				{
					// Same image pattern as MakeSameWidth, with a large image only.
					makeSameHeight = new RibbonCommand("MakeSameHeight", typeof(Ribbon), Localize.Me("Height"), WorkspaceCommands.IconsBaseDir + "32/MakeSameHeight.png", null, Localize.Me("Set to selected objects the height of the biggest object."));
				}
				return makeSameHeight;
			}
		}

		private static RibbonCommand makeSameBoth = null;
		/// <summary>
        /// Sets the same width and height to all Selected Objects
		/// </summary>
		public static RibbonCommand MakeSameBoth
		{
			get
			{
				if (makeSameBoth == null)
				{
					// Third of the make-same commands, again with only a large image set.
					makeSameBoth = new RibbonCommand("MakeSameBoth", typeof(Ribbon), Localize.Me("Both"), WorkspaceCommands.IconsBaseDir + "32/MakeSameBoth.png", null, Localize.Me("Set to selected objects the width and height of the biggest object."));
				}
				return makeSameBoth;
			}
		}


		private static RibbonCommand anchorScreenSize = null;
        /// <summary>
		/// Gets the anchor screen size command.
		/// </summary>
		public static RibbonCommand AnchorScreenSize
		{
			get
			{
				if (anchorScreenSize == null)
				{
                    // Unlike the align and make-same commands, this one sets both images: the same
                    // file name from the 32 folder for large and the 16 folder for small.
                    anchorScreenSize = new RibbonCommand("AnchorScreenSize", typeof(Ribbon), Localize.Me("Fit to Screen Size"), WorkspaceCommands.IconsBaseDir + "32/FitToWindow.png", WorkspaceCommands.IconsBaseDir + "16/FitToWindow.png", Localize.Me("Set width and height of the selected control to fill the entire screen area."));
				}
			
				return anchorScreenSize;			
			}
		}

		private static RibbonCommand applyDefaultBackground = null;
		/// <summary>
        /// Gets the Apply default background command.
		/// </summary>
		public static RibbonCommand ApplyDefaultBackground
		{
			get
			{
				if (applyDefaultBackground == null)
				{
					// Uses the same pack URI for both images as ApplyDefaultBorderBrush.
					applyDefaultBackground = new RibbonCommand("ApplyDefaultBackground", typeof(Ribbon), Localize.Me("Color"), "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", "pack://application:,,,/BoardWorkspaceControl;component/Images/Ribb/Shading16.png", Localize.Me("Apply the default background color."));
				}
				return applyDefaultBackground;
			}
		}
		
		
		
		private static RibbonCommand applyBackground = null;
		/// <summary>
        /// Gets the Apply background command.
		/// </summary>
		public static RibbonCommand ApplyBackground
		{
			get
			{
				if (applyBackground == null)
				{
					// Built through the ImageSource overload with both images null.
					applyBackground = new RibbonCommand("ApplyBackground", typeof(Ribbon), Localize.Me("Text Color"), (ImageSource)null, (ImageSource)null, Localize.Me("Apply the selected color as backround of the selected control."));
				}
				return applyBackground;
			}
		}

		private static RibbonCommand applyImageBackground = null;
		/// <summary>
        /// Gets the Apply image background command.
		/// </summary>
		public static RibbonCommand ApplyImageBackground
		{
			get
			{
				if (applyImageBackground == null)
				{
					// The large and small images come from the 64 and 32 folders of the
					// BoardUILibrary assembly rather than from IconsBaseDir.
					applyImageBackground = new RibbonCommand("ApplyImageBackground", typeof(Ribbon), Localize.Me("Image"), "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/64/Photo.png", "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/Photo.png", Localize.Me("Set an Image as background of the selected control."));
				}
				return applyImageBackground;
			}
		}
        
        private static RibbonCommand masterLayout = null;
        /// <summary>
        /// Gets the Master Layout command.
        /// </summary>
        public static RibbonCommand MasterLayout
        {
            get
            {
                if (masterLayout == null)
                {
                    // This is the command that MasterLayoutConfigurationControl binds; that
                    // control's handlers set its enabled and checked state and toggle the flag.
                    // The images follow the 32 and 16 folder pair under IconsBaseDir.
                    masterLayout = new RibbonCommand("MasterLayout", typeof(Ribbon), Localize.Me("Master Layout"), WorkspaceCommands.IconsBaseDir + "32/Master.png", WorkspaceCommands.IconsBaseDir + "16/Master.png", Localize.Me("Set the selected control as Master."));
                }
                return masterLayout;
            }
        }

        private static RibbonCommand transparencyAlpha = null;

        public static RibbonCommand TransparencyAlpha
        {
            get
            {
                if (transparencyAlpha == null)
                {
                    // Uses the same Master.png image paths as MasterLayout.
                    transparencyAlpha = new RibbonCommand("TransparencyAlpha", typeof(Ribbon), Localize.Me("Alpha"), WorkspaceCommands.IconsBaseDir + "32/Master.png", WorkspaceCommands.IconsBaseDir + "16/Master.png", Localize.Me("Set the transparency alpha."));
                }
                return transparencyAlpha;
            }
        }

        private static RibbonCommand dropShadow = null;

        /// <summary>
        /// Gets the Drop shadow command.
        /// </summary>
        public static RibbonCommand DropShadow
        {
            get
            {
                if (dropShadow == null)
                {
                    // Same image paths as MasterLayout and TransparencyAlpha.
                    dropShadow = new RibbonCommand("DropShadow", typeof(Ribbon), Localize.Me("Drop Shadow"), WorkspaceCommands.IconsBaseDir + "32/Master.png", WorkspaceCommands.IconsBaseDir + "16/Master.png", Localize.Me("Insert a drop shadow behind the selected control."));
                }
                return dropShadow;
            }
        }

        private static RibbonCommand transparency = null;

        /// <summary>
        /// Gets the Transparency command.
        /// </summary>
        public static RibbonCommand Transparency
        {
            get
            {
                if (transparency == null)
                {
                    // Same Master.png image pair as the previous three commands.
                    transparency = new RibbonCommand("Transparency", typeof(Ribbon), Localize.Me("Transparency"), WorkspaceCommands.IconsBaseDir + "32/Master.png", WorkspaceCommands.IconsBaseDir + "16/Master.png", Localize.Me("Add a transparency effect to the selected control."));
                }
                return transparency;
            }
        }

    }
}
