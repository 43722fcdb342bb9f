/*
 * Computes an opacity for a grid record: 1 when the record's row attribute drills down to exactly
 * the entity sequence held in the master selection, and 0 otherwise. The record's first cell
 * supplies the attribute, and the data view control supplies the layout and result used to build
 * the drill-down list.
 */
using BoardBaseClasses;
using BoardClientLibrary;
using BoardSharedStructures;
using Infragistics.Windows.DataPresenter;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;



namespace BoardToolbox.Controls
{
    public class MasterRowTypeToOpacityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var selection = values[0] as MasterSelection;

            var record = values[1] as DataRecord;
            var dataViewControl = values[2] as IDataViewControl;

            if (record != null && dataViewControl != null && dataViewControl.Result != null && dataViewControl.Layout != null && selection != null && selection.EntitiesByPage.Count > 0 && record.DataItem != null && record.Cells[0].Value is BoardDataViewValue)
            {

                var data = (BoardDataViewValue)record.Cells[0].Value;
                if (data.RowAttribute != null)
                {
                    var recordsToProcess = LayoutUtilities.CreateListDrillDownFrom(dataViewControl.Layout.CoreLayout, dataViewControl.Result, data.RowAttribute, true);
                    // Comparing the counts first keeps the indexed lookup into EntitiesByPage
                    // below within range.
                    if (recordsToProcess.Count == selection.EntitiesByPage.Count)
                    {
                        // The match is positional: entry i must agree with selection entry i on
                        // both CurrentElementIdx and EntityIdx. So a list [A, B] checked against a
                        // selection [B, A] gives 0.
                        if (!recordsToProcess.Where((t, i) => t.CurrentElementIdx != selection.EntitiesByPage[i].CurrentElementIdx || t.EntityIdx != selection.EntitiesByPage[i].EntityIdx).Any())
                        {
                            return 1d;
                        }
                    }
                }

            }
            return 0d;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
