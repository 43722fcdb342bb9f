using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Multi-converter that provides the tooltip listing the elements the binaries of a cell are attached to
    /// </summary>
    public class LogicBinaryToolTipConverter : IMultiValueConverter
    {
        /// <summary>
        /// The converting method.
        /// </summary>
        /// <param name="values">
        /// The values.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] is the cell value and values[1] the full Layout, not the CoreLayout;
            // binding a CoreLayout here makes the cast fail and no tooltip is shown.
            var value = values[0] as BoardDataViewValue;
            var layout = values[1] as Layout;

            return GetToolTip(layout, value);
        }

        /// <summary>
        /// Get the tooltip for the value
        /// </summary>
        /// <param name="layout">
        /// The layout.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The tooltip
        /// </returns>
        public static string GetToolTip(Layout layout, BoardDataViewValue value)
        {
            // Only cells whose raw value is a list of BLOBs get a tooltip; any other value returns
            // null, which means no tooltip rather than an empty one.
            if (value != null && value.UnformattedValue is List<BLOBType> && layout != null)
            {
                var dataDictionary = BoardContext.Current.GetDataDictionary(layout.CoreLayout.DatabaseName);
                var builder = new StringBuilder();
                var binaries = (List<BLOBType>)value.UnformattedValue;

                // Do not want to really display the text for all the attached binaries. Not only won't all of them fit on the screen, but it will be far to big of a dataset to ask the server for
                if (binaries.Count > 15)
                {
                    // With 16 or more attachments only the count is shown, so no per-entity
                    // element lookups are sent to the server.
                    return string.Format(Localize.Me("This cell contains {0} BLOBs."), binaries.Count);
                }

                foreach (var binary in binaries)
                {
                    foreach (var pair in binary.BLOBEntities)
                    {
                        // Entities that are already on the rows or columns of the layout are
                        // skipped, since the cell position shows them; entities unknown to the
                        // data dictionary are skipped too.
                        if (dataDictionary.Entities.ContainsKey(pair.First) && !layout.CoreLayout.ByColIdx.Contains(pair.First) && !layout.CoreLayout.ByRowIdx.Contains(pair.First))
                        {
                            builder.Append(dataDictionary.Entities[pair.First].Extended.CapsuleWithCheckDesignMode());
                            builder.Append(": ");

                            // One server lookup per listed entity pair, which is why the count cap
                            // above matters; a null element leaves the "Entity: " label with no
                            // value.
                            var element = ServiceLocator.BoardServerService.GetElementByIdx(layout.CoreLayout.DatabaseName, pair.First, pair.Second);

                            if (element != null)
                            {
                                // The entity's own display setting picks code, description, or
                                // both; any setting other than Code or Description falls back to
                                // code and description together.
                                if (dataDictionary.Entities[pair.First].CoreEntity.Display == DisplayEnum.Code)
                                {
                                    builder.Append(element.Code + ", ");
                                }
                                else if (dataDictionary.Entities[pair.First].CoreEntity.Display == DisplayEnum.Description)
                                {
                                    builder.Append(element.Description + ", ");
                                }
                                else
                                {
                                    builder.Append(element.CodeAndDesc + ", ");
                                }
                            } 
                        }
                    }

                    // Remove the last ", " and add a return for the next binaries
                    if (builder.Length >= 2 && builder[builder.Length - 1] == ' ')
                    {
                        builder.Remove(builder.Length - 2, 2);
                    }

                    // Each BLOB gets its own line, even when none of its entities was listed, so a
                    // BLOB with nothing to show yields an empty line.
                    builder.AppendLine();
                }
                
                return builder.ToString();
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
        /// <exception cref="System.NotImplementedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
