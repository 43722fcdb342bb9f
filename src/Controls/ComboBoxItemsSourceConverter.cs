using BoardBaseClasses;
using BoardClientLibrary.DataStructures;
using BoardSharedStructures;
using System;

namespace BoardToolbox.Controls
{
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Multi-converter that furnishes the ItemsSource for a comboBox contained within a DataView
    /// </summary>
    public class ComboBoxItemsSourceConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts source values to a value for the binding target
        /// </summary>
        /// <param name="values">Values from binding sources</param>
        /// <param name="targetType">Value type at binding target</param>
        /// <param name="parameter">Optional parameter</param>
        /// <param name="culture">Culture Info</param>
        /// <returns>Value format for binding target</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] is the cell value and values[1] the CoreLayout that names the database.
            var layout = values[1] as CoreLayout;
            var value = values[0] as BoardDataViewValue;

            if (value != null && value.ColumnAttribute != null && layout != null)
            {
                var dataDictionary = BoardContext.Current.GetDataDictionary(layout.DatabaseName);
                // Only entity blocks get a list; any other block kind, or an entity missing from
                // the data dictionary, returns null so the combo has no items.
                var block = layout.GetBlockByID(value.ColumnAttribute.BlockID) as EntityBlock;

                if (block != null)
                {
                    if (dataDictionary.Entities.ContainsKey(block.EntityIdx))
                    {
                        // A new list of elements is built on every conversion, with no caching
                        // here.
                        return new EntityElementsList(dataDictionary.Entities[block.EntityIdx], layout.DatabaseName, null).Elements;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        /// <exception cref="NotImplementedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
