using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;
using System;

namespace BoardToolbox.Controls
{
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// The entity to display text converter.
    /// </summary>
    public class EntityToDisplayConverter : IMultiValueConverter
    {
        /// <summary>
        /// The convert.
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
            // values[0] is the element to label, values[1] the cell value that locates the block,
            // values[2] the CoreLayout.
            var element = values[0] as Element;
            var value = values[1] as BoardDataViewValue;
            var layout = values[2] as CoreLayout;

            if (element != null && value != null && layout != null && value.ColumnAttribute != null && layout.Blocks.ContainsKey(value.ColumnAttribute.BlockID))
            {
                var eb = layout.Blocks[value.ColumnAttribute.BlockID] as EntityBlock;

                if (eb != null)
                {
                    // Same mode-to-text mapping as EntityToDisplayPropertyConverter; any unknown
                    // mode shows the description, so the two should be changed together.
                    switch (eb.DispMode)
                    {
                        case EntitiesRelationshipsModeEnum.C:
                            return element.Code;
                            
                        case EntitiesRelationshipsModeEnum.D:
                            return element.Description;
                            
                        case EntitiesRelationshipsModeEnum.CD:
                            return element.CodeAndDesc;                   

                        default:
                            return element.Description;
                    }
                }
            }
            else if (values[0] is string)
            {
                return values[0];
            }

            // When nothing resolves, or the block is not an entity block, an empty string is shown
            // rather than null.
            return string.Empty;
        }

        /// <summary>
        /// The convert back.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="targetTypes">
        /// The target types.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The <see cref="NotImplementedException"/>.
        /// </returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
