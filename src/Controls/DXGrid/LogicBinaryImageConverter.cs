using System.Collections.Generic;
using System.Windows;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Decides whether a cell shows the icon of the binaries (BLOBs) attached to it.
    /// </summary>
    public static class LogicBinaryImageConverter
    {
        /// <summary>
        /// Visible when the cell's raw value is a list holding at least one BLOB, which is also
        /// when LogicBinaryToolTipConverter gives the cell a tooltip; collapsed for any other
        /// value, and when the layout or the value is missing.
        /// </summary>
        public static Visibility GetImageVisibility(Layout layout, BoardDataViewValue value)
        {
            if (layout == null || value == null)
            {
                return Visibility.Collapsed;
            }
            var binaries = value.UnformattedValue as List<BLOBType>;
            return binaries != null && binaries.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
