/*
 * Exposes the ribbon commands used to configure navigation controls: type, start position, images,
 * target, corner radius, border thickness, same tab, data selection and big icons. Each is a
 * static property backed by a private field. The command is created on first read with a command
 * name, the Ribbon type as owner and a label passed through Localize.Me. Later reads return that
 * same instance, so every binding made against a property shares one object.
 */
using BoardSharedStructures;

using System.Windows.Controls;
using BoardClientLibrary;
using BoardServerInterface;

using System.Windows.Media;
using BoardSharedStructures.BoardBaseClasses;
using BoardBaseClasses;
using BoardUtilities;

using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace BoardToolbox.Controls
{
    internal class NavigationControlCommands
    {

        private static RibbonCommand menustyle;

        public static RibbonCommand MenuType
        {
            get
            {
                // The ?? assignment creates the command only while the field is null. The
                // (string)null casts pick the constructor overload that takes string image
                // arguments, passing null for both.
                return menustyle ?? (menustyle = new RibbonCommand("MenuType", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Type"), (string)null, (string)null));

            }
        }

        private static RibbonCommand startFolder;

        public static RibbonCommand StartFolderCommand
        {
            get
            {
                return startFolder ?? (startFolder = new RibbonCommand("StartFolder", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Position"), (string)null, (string)null));

            }
        }

        private static RibbonCommand showimages;

        public static RibbonCommand ShowImages
        {
            get
            {
                return showimages ?? (showimages = new RibbonCommand("ShowImages", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Show Images"), (string)null, (string)null));

            }
        }

        private static RibbonCommand menutarget;

        public static RibbonCommand MenuTarget
        {
            get
            {
                return menutarget ?? (menutarget = new RibbonCommand("MenuTarget", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Target"), (string)null, (string)null));

            }
        }


        private static RibbonCommand cornerRadius;

        public static RibbonCommand CornerRadius
        {
            get
            {
                // Unlike the commands above, this one uses the ImageSource overload with an extra
                // localized description, which lists the four corner values in top left, top
                // right, bottom right, bottom left order.
                return cornerRadius ?? (cornerRadius = new RibbonCommand("CornerRadius", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Radius"), (ImageSource)null, (ImageSource)null, BoardUtilities.Globalization.Localize.Me("Set the corner radius (top left, top right, bottom right, bottom left).")));
            }
        }

        private static RibbonCommand borderThick;

        public static RibbonCommand BorderThick
        {
            get
            {
                // Its description orders the four thickness values as left, top, right, bottom,
                // which differs from the corner order above.
                return borderThick ?? (borderThick = new RibbonCommand("BorderThick", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Thickness"), (ImageSource)null, (ImageSource)null, BoardUtilities.Globalization.Localize.Me("Set the border thickness (left, top, right, bottom).")));
            }
        }

        private static RibbonCommand sameTab;

        public static RibbonCommand SameTab
        {
            get
            {
                // The remaining commands use the ImageSource overload without a description.
                return sameTab ?? (sameTab = new RibbonCommand("SameTab", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Same Tab"), (ImageSource)null, (ImageSource)null));
            }
        }


        private static RibbonCommand applyData;

        public static RibbonCommand ApplyDataSelection
        {
            get
            {
                return applyData ?? (applyData = new RibbonCommand("ApplyDataSelection", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Apply Data Selection"), (ImageSource)null, (ImageSource)null));
            }
        }

        private static RibbonCommand bigIcons;

        public static RibbonCommand BigIcons
        {
            get
            {
                return bigIcons ?? (bigIcons = new RibbonCommand("BigIcons", typeof(Ribbon), BoardUtilities.Globalization.Localize.Me("Big Icons"), (ImageSource)null, (ImageSource)null));
            }
        }
    }
}
