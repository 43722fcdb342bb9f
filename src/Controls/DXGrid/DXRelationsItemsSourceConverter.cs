/*
 * Supplies the list of elements that the focused entity cell can choose from.
 */
using System;
using System.Data;
using System.Globalization;
using BoardBaseClasses;
using BoardClientLibrary.DataStructures;
using BoardSharedStructures;
using BoardUtilities;

// ReSharper disable CheckNamespace
namespace BoardToolbox.Controls.DXGrid
// ReSharper restore CheckNamespace
{
   
    public class DXRelationsItemsSourceConverter : DXBaseMultiBindingConverter<DXRelationsItemsSourceConverter>
    {
        public override object Convert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            var control = values[1] as DXGridControl;
            var column = values[0] as BoardGridColumn;
            if (control != null && column != null)
            {
                // Reads the focused row rather than a rendered row, so the list follows focus. No
                // focused row gives null.
                var row = control.Grid.GetFocusedRow() as DataRowView;
                if (row == null)
                    return null;
                var value = (BoardDataViewValue) row[column.PositionInDataTable];
                if (value != null && value.ColumnAttribute != null && control.Layout != null)
                {
                    DataDictionary dd = BoardContext.Current.GetDataDictionary(control.Layout.CoreLayout.DatabaseName);
                    // Only entity blocks whose entity is in the current database's dictionary
                    // produce a list. Each call builds a new EntityElementsList with
                    // AllInformations and returns its Elements.
                    EntityBlock eb = control.Layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID) as EntityBlock;
                    if (eb != null && dd.Entities.ContainsKey(eb.EntityIdx))
                        return new EntityElementsList(dd.Entities[eb.EntityIdx], control.Layout.CoreLayout.DatabaseName, null, SearchOption.AllInformations).Elements;
                }
            }
            return null;
        }
    }
}
