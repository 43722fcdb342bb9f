using BoardSharedStructures;
using Infragistics.Windows.DataPresenter;
using System;
using System.Windows;
using System.Windows.Data;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Implements an converter to expand the hierarchy headers down to the BaseEntity.
    /// </summary>
    public class GroupByHeaderConverter : IValueConverter
    {
        #region IValueConverter Members
        /// <summary>
        /// This function converts a GroupByRecord to a field.
        /// </summary>
        /// <param name="value">The GroupByRecord to convert.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A direct cast: a value that is not a GroupByRecord throws here, and only null gets
            // past it to the check below.
            GroupByRecord record = (GroupByRecord)value;
            // Top-level groups, with a nesting depth of 0, are never changed and always get NaN.
            if(record != null && record.NestingDepth > 0)
            {
                BoardDataViewValue boardValue = record.Value as BoardDataViewValue; 
                if(boardValue != null && boardValue.RowAttribute != null)
                {
                    // Nested hierarchy and cube group rows are expanded as a side effect of the
                    // conversion, and 0 is returned for them.
                    if (boardValue.RowAttribute.LTVGtype == LTVGenum.Hierarchy || boardValue.RowAttribute.LTVGtype == LTVGenum.Cube)
                    {
                        record.IsExpanded = true;
                        return 0;
                    }
                }
                // Nested records whose parent description contains "total", in any letter case,
                // are also expanded and get 0.
                if(record.ParentRecord != null && record.ParentRecord.Description != null && record.ParentRecord.Description.ToLower().Contains("total"))
                {
                    record.IsExpanded = true;
                    return 0;
                }
            }
            // NaN is returned for all other records, leaving the target to size itself.
            return double.NaN;
        }
        /// <summary>
        /// This function is not implemented.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A reference to T:System.Windows.Data.Binding.DoNothing in the bound source property's setter causes the data transfer process to stop, but no exception is raised.
        /// Returning NULL from either T:System.Windows.Data.IValueConverter.ConvertBack or T:System.Windows.Data.IMultiValueConverter.ConvertBack causes WPF to use the value of the T:System.Windows.Data.BindingBase.FallbackValue property or, if no fallback value is provided, the default value.If the fallback value also is NULL, or if it's invalid, WPF provides a platform-defined value.
        /// For nullable value type properties (for example, int? in C#), WPF uses the derived type's default value.For all other types, WPF uses NULL.
        /// </returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only used one way; writing back throws.
            throw new System.NotImplementedException();
        }
        #endregion
    }
}
