/*
 * Exposes two ribbon commands: one chooses the carousel type and one toggles navigator visibility.
 * Each command is created on the first read of its property, stored in a static field and returned
 * from there afterwards. The command names "CarouselType" and "IsNavigatorVisible" are the same
 * keys that the configuration control's handlers pass to the shared utility routines.
 */
using System;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.Controls.Ribbon;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
    public class CarouselCommands
    {
        #region RibbonCommands

        static RibbonCommand carouselType;
        public static RibbonCommand CarouselType
        {
            get
            {
                // The null check means the command and its localized labels are built only once
                // per process, on first access.
                if (carouselType == null)
                {
                    carouselType = new RibbonCommand("CarouselType", typeof(Ribbon), Localize.Me("Type"), null, null, Localize.Me("Type"));
                }
                return carouselType;
            }
        }

        static RibbonCommand m_IsNavigatorVisible;
        public static RibbonCommand IsNavigatorVisible
        {
            get
            {
                if (m_IsNavigatorVisible == null)
                {
                    m_IsNavigatorVisible = new RibbonCommand("IsNavigatorVisible", typeof(Ribbon), Localize.Me("Navigator Visibility"), null, null, Localize.Me("Navigator Visibility"));
                }
                return m_IsNavigatorVisible;
            }
        }

        #endregion
    }
}
