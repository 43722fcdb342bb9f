using System;

namespace BoardUtilities
{
    /// <summary>
    /// Kinds of screens.
    /// </summary>
    public enum ScreenType
    {
        Template,
        /// <summary>
        /// A mask under the other name some readers use: the same kind as <see cref="Template"/>.
        /// </summary>
        Mask = Template,
        Normal,
        /// <summary>
        /// A plain screen under the other name some readers use: the same kind as <see cref="Normal"/>.
        /// </summary>
        Screen = Normal,
        Bp,
        Onl,
        CoreScreen,
        AnalyticsScreen,
        Classic,
        Mapping,
        Viewer,
        Wz,
        MasterLayout,
        PERCENT2,
        Widget,
    }
}
