using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;
using System;

namespace BoardToolbox.Controls
{
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// The entity to display property name converter.
    /// </summary>
    public class EntityToDisplayPropertyConverter : IMultiValueConverter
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
            // Returns the name of the Element property to display, not the text itself, so the
            // result is meant to be used as a property path; values[1] must be a CoreLayout.
            var value = values[0] as BoardDataViewValue;
            var layout = values[1] as CoreLayout;

            // ContainsKey guards the indexer below, which would throw for a block ID not in the
            // layout.
            if (value != null && layout != null && value.ColumnAttribute != null && layout.Blocks.ContainsKey(value.ColumnAttribute.BlockID))
            {
                var entityBlock = layout.Blocks[value.ColumnAttribute.BlockID] as EntityBlock;

                if (entityBlock != null)
                {
                    // The returned strings must match Element's property names exactly; unknown
                    // display modes fall back to the description.
                    switch (entityBlock.DispMode)
                    {
                        case EntitiesRelationshipsModeEnum.C:
                            return "Code";
                            
                        case EntitiesRelationshipsModeEnum.D:
                            return "Description";
                            
                        case EntitiesRelationshipsModeEnum.CD:
                            return "CodeAndDesc";                   

                        default:
                            return "Description";
                    }
                }
            }

            // Null for non-entity blocks or missing inputs, so the binding path stays unset.
            return null;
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
