/*
 * Turns a cell's ToolImage string into an image for the helper button, or returns null when the
 * row has no value.
 */
using System;
using System.Windows.Media;
using System.Globalization;
using BoardSharedStructures;

namespace BoardToolbox.Controls.DXGrid
{
    public class DXDEHelperIconConverter : DXBaseMultiBindingConverter<DXDEHelperIconConverter>
    {
        /// <summary>
        /// One converter is shared by all instances.
        /// </summary>
        private static readonly ImageSourceConverter _imageSourceConverter = new ImageSourceConverter();

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var value = GetValueFromDataRowView(values);
            if (null == value)
            {
                return null;
            }

            return _imageSourceConverter.ConvertFromString(value.ToolImage);
        }
    }
}
