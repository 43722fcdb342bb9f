using System;

namespace BoardUtilities
{
    /// <summary>
    /// Kinds of screens.
    /// </summary>
    public enum ScreenType
    {
        Template,
        Mask,
        Normal,
        Screen,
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
