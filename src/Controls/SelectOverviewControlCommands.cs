/*
 * Holds two ribbon commands, SelectDb and SelectEntity. Each is created on first access and then
 * returned from a static field, so every caller shares one instance.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;


namespace BoardToolbox.Controls
{       

    public class SelectOverviewControlCommands
    {
        /// <summary>
        /// Null until SelectDb is first read.
        /// </summary>
        private static RibbonCommand selectDb;
        public static RibbonCommand SelectDb
        {
            get
            {
                if (SelectOverviewControlCommands.selectDb == null)
                    SelectOverviewControlCommands.selectDb = new RibbonCommand("SelectDb", typeof (Ribbon), "Database", "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/ArrowRight.png", "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/PagerDatabase.png");
                return SelectOverviewControlCommands.selectDb;
            }
        }

        private static RibbonCommand selectEntity;
        public static RibbonCommand SelectEntity
        {
            get
            {
                // Uses the same first image path as SelectDb; only the name, text and second image
                // differ.
                if (SelectOverviewControlCommands.selectEntity == null)
                    SelectOverviewControlCommands.selectEntity = new RibbonCommand("SelectEntity", typeof(Ribbon), "Entity", "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/ArrowRight.png", "pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/PagerEntity.png");
                return SelectOverviewControlCommands.selectEntity;
            }
        }

    }
}
