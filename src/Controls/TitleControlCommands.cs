/*
 * Exposes the title-related ribbon commands as static, lazily created instances. Each getter
 * builds its RibbonCommand on first access, with a command name, the Ribbon type as owner and a
 * label passed through Localize.Me, and then returns the cached object on later reads. As a
 * result, every handler and binding that refers to the same property shares one command instance.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
    public class TitleControlCommands
    {
        /// <summary>
        /// Each backing field stays null until its matching property getter is first read.
        /// </summary>
        private static RibbonCommand _titleBackgroundCommand;
        private static RibbonCommand _titleDefaultBackgroundCommand;
        private static RibbonCommand _isTitleVisibleCommand;
        private static RibbonCommand _applyTitleTextAlignmentCommand;
        private static RibbonCommand _applyDefaultTitleTextAlignmentCommand;

        public static RibbonCommand TitleBackgroundCommand
        {
            get
            {
                // The null-coalescing assignment creates and stores the command once, so later
                // reads return the same object.
                return _titleBackgroundCommand ??
                       (_titleBackgroundCommand = new RibbonCommand(
                            "TitleBackgroundCommand",
                            typeof(Ribbon),
                            Localize.Me("Background")));
            }
        }
        public static RibbonCommand TitleDefaultBackgroundCommand
        {
            get
            {
                return _titleDefaultBackgroundCommand ??
                       (_titleDefaultBackgroundCommand = new RibbonCommand(
                            "TitleDefaultBackgroundCommand",
                            typeof(Ribbon),
                            Localize.Me("Default Background")));
            }
        }
        /// <summary>
        /// The property is named TitleIsVisibleCommand, but the command it creates is registered
        /// under the name "IsTitleVisibleCommand".
        /// </summary>
        public static RibbonCommand TitleIsVisibleCommand
        {
            get
            {
                return _isTitleVisibleCommand ??
                       (_isTitleVisibleCommand = new RibbonCommand(
                            "IsTitleVisibleCommand",
                            typeof(Ribbon),
                            Localize.Me("Show Title")));
            }
        }
        /// <summary>
        /// The alignment value itself is not part of the command; it arrives as the command
        /// parameter when the command is executed.
        /// </summary>
        public static RibbonCommand ApplyTitleTextAlignmentCommand
        {
            get
            {
                return _applyTitleTextAlignmentCommand ??
                       (_applyTitleTextAlignmentCommand = new RibbonCommand(
                            "ApplyTitleTextAlignmentCommand",
                            typeof(Ribbon),
                            Localize.Me("Title Text Alignment")));
            }
        }
        /// <summary>
        /// Paired with ApplyTitleTextAlignmentCommand; this command applies a fixed default
        /// alignment and needs no parameter.
        /// </summary>
        public static RibbonCommand ApplyDefaultTitleTextAlignmentCommand
        {
            get
            {
                return _applyDefaultTitleTextAlignmentCommand ??
                       (_applyDefaultTitleTextAlignmentCommand = new RibbonCommand(
                            "ApplyDefaultTitleTextAlignmentCommand",
                            typeof(Ribbon),
                            Localize.Me("Title Default Text Alignment")));
            }
        }
    }
}
