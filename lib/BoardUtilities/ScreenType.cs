using System;

namespace BoardUtilities
{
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
