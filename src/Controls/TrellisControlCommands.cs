/*
 * Lazily builds four shared RibbonCommand objects for the trellis control's ribbon: the row count,
 * the column count, database selection and entity selection. Each static getter creates its
 * command on the first read and returns that same instance afterwards. Ribbon markup and command
 * bindings that reference a property therefore all share one object.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
    public class TrellisControlCommands
    {
        /// <summary>
        /// Each backing field stays null until its matching property is first read.
        /// </summary>
        private static RibbonCommand selectDb;
        private static RibbonCommand selectEntity;

        private static RibbonCommand itemsPerRow;

        private static RibbonCommand itemsPerCol;

        public static RibbonCommand ItemsPerRow
        {
            get
            {
                if (itemsPerRow == null)
                {
                    // The command name "ItemsPerRow" matches the configuration property of that
                    // name and the string key that the configurator's ItemsPerRow handlers pass
                    // on. The label text goes through Localize.Me.
                    itemsPerRow = new RibbonCommand("ItemsPerRow", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon),
                                                         Localize.Me("Rows"));
                }
                return itemsPerRow;
            }
        }

        public static RibbonCommand ItemsPerCol
        {
            get
            {
                if (itemsPerCol == null)
                {
                    // Follows the same pattern as ItemsPerRow under the name "ItemsPerCol". Like
                    // the row command, it takes no images.
                    itemsPerCol = new RibbonCommand("ItemsPerCol", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon),
                                                         Localize.Me("Columns"));
                }
                return itemsPerCol;
            }
        }

        public static RibbonCommand SelectDb
        {
            get
            {
                if (selectDb == null)
                {
                    // Unlike the two count commands, the selection commands also take two pack
                    // URIs for images in the BoardUILibrary assembly.
                    selectDb = new RibbonCommand("SelectDb", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Database"),
                                                 "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32" +
                                                 "/ArrowRight.png",
                                                 "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/" +
                                                 "PagerDatabase.png");
                }
                return selectDb;
            }
        }

        public static RibbonCommand SelectEntity
        {
            get
            {
                if (selectEntity == null)
                {
                    // Uses the same first image as SelectDb; only the name, the label and the
                    // second image differ.
                    selectEntity = new RibbonCommand("SelectEntity", typeof(ActiproSoftware.Windows.Controls.Ribbon.Ribbon), Localize.Me("Entity"),
                                                     "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32" +
                                                     "/ArrowRight.png",
                                                     "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/" +
                                                     "PagerEntity.png");
                }
                return selectEntity;
            }
        }
    }
}
