/*
 * Plain enumerations shared across the toolbox controls. Several carry System.ComponentModel
 * Description attributes with a display label, and that label can differ from the member name.
 */
using System.ComponentModel;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
    public enum BoardMobileLayoutType
    {
        [Description("DataView")]
        DataView,
        [Description("Chart")]
        Chart,
        [Description("BubbleChart")]
        BubbleChart,
        [Description("Cockpit")]
        Cockpit,
        /// <summary>
        /// The label is spelled "Dynawrite" while the member is DynaWrite, so a lookup by
        /// Description and a lookup by name will not match.
        /// </summary>
        [Description("Dynawrite")]
        DynaWrite,
    }
    /// <summary>
    /// None of these members carries a Description attribute, unlike the neighbouring enums.
    /// </summary>
    public enum ButtonActionType { None, GotoScreen, Refresh, Procedure };
    
    public enum CarouselType
    {
        [Description("Elliptical")]
        Elliptical,
        [Description("Horizontal")]
        Horizontal,
        [Description("SlideShow")]
        SlideShow
    }

    public enum AnimatedExpanderButtonType
    {
        /// <summary>
        /// Values run from 0 in declaration order, so ShowDataView is 8, and inserting a member
        /// shifts every later value.
        /// </summary>
        Selection = 0,
        ResetSelection,
        Master,
        Drilldown,
        Export,
        AddToCart,
        Layout,
        Print,
        ShowDataView
    }

    /// <summary>
    /// None is the first member, so it is the default value of any unassigned field of this type.
    /// </summary>
    public enum CompositeContainerStates { None, New, Deleted, Modified }

    public enum DefaultIcon
    {
        folderIcon,
        folderIconWithBorder,
        screenIconWithBorder,
        screenIcon,
        oldScreen,
        oldFolder,
        elegantFolder,
        elegantScreen,
        whiteMetroFolder,
        whiteMetroScreen,
        mountainViewFolder,
        mountainViewScreen,
        WebDefaultScreen,
        WebDefaultFolder
    }

    /// <summary>
    /// Every combination of primary or secondary with linear or logarithmic has a plain member and
    /// an Autoranged member, alongside one categorical member.
    /// </summary>
    public enum BoardAxisType
    {
        CategoricalAxis,
        PrimaryLinearAxis,
        PrimaryLinearAxisAutoranged,
        PrimaryLogarithmicAxis,
        PrimaryLogarithmicAxisAutoranged,
        SecondaryLinearAxis,
        SecondaryLinearAxisAutoranged,
        SecondaryLogarithmicAxis,
        SecondaryLogarithmicAxisAutoranged
    }

    public enum BoardAxisLocationType
    {
        Horizontal,
        Vertical,
        Secondary
    };

    public enum DataViewPropertiesEnum
    {
        /// <summary>
        /// The first member is explicitly 0, which makes NOTSELECTED 19. The Description holds a
        /// readable, spaced label, which differs from the upper-case member name.
        /// </summary>
        [Description("Grid Foreground")]GRIDFOREGROUND = 0,
        [Description("Grid Background")]GRIDBACKGROUND,
        [Description("Cell Foreground")]FOREGROUND,
        [Description("Cell Background")]CELLBACKGROUND,
        [Description("Highlight background")]HIGHLIGHTEDBACKGROUND,
        [Description("Cell Border")]BORDER,
        [Description("Data Entry Foreground")]DATAENTRYCELLFOREGROUND,
        [Description("Data Entry Background")]EDITABLEBACKGROUND,
        [Description("Header Foreground")]HEADERFOREGROUND,
        [Description("Header Background")]HEADERBACKGROUND,
        [Description("Header Border")]HEADERBORDER,
        [Description("GroupBy Foreground")]GROUPBYFOREGROUND,
        [Description("GroupBy Background")]GROUPBYBACKGROUND,

        [Description("Total Foreground")]TOTALFOREGROUND,
        [Description("Total Background")]TOTALBACKGROUND,
        [Description("Data Entry Total Foreground")]DATAENTRYTOTALFOREGROUND,

        [Description("Grand Total Foreground")]GRANDTOTALFOREGROUND,
        [Description("Grand Total Background")]GRANDTOTALBACKGROUND,
        [Description("Data Entry Grand Total Foreground")]DATAENTRYGRANDTOTALFOREGROUND,
        [Description("Not selected")]NOTSELECTED
    }

    public enum AxisEnum
    {
        /// <summary>
        /// Lower-case member names; x is 0 and color is 4.
        /// </summary>
        x,
        y,
        z,
        radius,
        color
    }
}
