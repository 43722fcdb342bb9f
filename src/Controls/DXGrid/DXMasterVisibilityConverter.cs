using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using BoardBaseClasses;
using BoardClientLibrary;
using BoardSharedStructures;

namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Sets the visibility value of the master expander;
    /// </summary> 
    public sealed class DXMasterVisibilityConverter : BaseConverter<DXMasterVisibilityConverter>, IMultiValueConverter
    {

        /// <summary>
        /// converts all masteritems to collapsed.
        /// last rows, suppress the masterbutton
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Input contract: values[0] is the row handle, values[1] is the default flag,
            // values[2] is the grid, and values[3] is an optional MasterSelection. The casts on 0
            // and 2 throw on other types.
            int handle = (int)values[0];
            DXGridControl grid = (DXGridControl)values[2];
            MasterSelection selection = values[3] as MasterSelection;

            DataRowView row = grid.Grid.GetRow(handle) as DataRowView;
            if (row == null || grid.Layout == null || grid.Result == null || !grid.IsMasterLayout)
                return Visibility.Collapsed;

            // Column 0 is read as the row's representative value, and its RowAttribute identifies
            // the row.
            BoardDataViewValue value = (BoardDataViewValue)row[0];

            if (value.RowAttribute != null && selection != null)
            {
                if (selection.EntitiesByPage.Count > 0)
                {
                    // The expander is forced visible only when this row's drill-down path matches
                    // the selection entry for entry.
                    var drilldowns = LayoutUtilities.CreateListDrillDownFrom(grid.Layout.CoreLayout, grid.Result, value.RowAttribute, true);

                    // Paths of different length never match. The pairwise check below relies on
                    // equal counts.
                    if (drilldowns.Count == selection.EntitiesByPage.Count)
                    {
                        var result = drilldowns.Where((t, i) => t.CurrentElementIdx != selection.EntitiesByPage[i].CurrentElementIdx || t.EntityIdx != selection.EntitiesByPage[i].EntityIdx).Any();

                        //result = false -> there are no different entities
                        if (!result)
                            return Visibility.Visible;
                    }
                }
            }

            // Otherwise the bound flag decides. A missing or non-bool flag collapses the expander.
            return values[1] is bool && (bool)values[1] ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Convert Back, not supported!
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetTypes"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }        
    }
}
