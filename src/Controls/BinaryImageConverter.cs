using System;
using System.Windows;
using System.Windows.Media;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// The binary image converter.
    /// </summary>
    public class BinaryImageConverter : IMultiValueConverter
    {
        /// <summary>
        /// The image converter
        /// </summary>
        private static readonly ImageSourceConverter imageConverter = new ImageSourceConverter();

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
            // values[0] is the cell value and values[1] the full Layout.
            var value = values[0] as BoardDataViewValue;
            var layout = values[1] as Layout;

            return GetImage(layout, value);
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <param name="layout">
        /// The layout.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        public static object GetImage(Layout layout, BoardDataViewValue value)
        {
            if (value != null && value.ColumnAttribute != null && layout != null)
            {
                // Only infocube blocks carry a document type; other block kinds give null and no
                // icon.
                var block = layout.CoreLayout.GetBlockByID(value.ColumnAttribute.BlockID) as InfocubeBlock;

                if (block != null)
                {
                    var infocube = block.Cube;

                    // Cells without a valid value get no icon, so empty document cells stay blank.
                    if (infocube != null && value.HasValidValue())
                    {
                        // Text files use the edit icon; any type not listed here, including
                        // non-document types, gets the unknown-document icon.
                        switch (infocube.DataType)
                        {
                            // 14 Excel File
                            case DataTypeEnum.ExcelFile:
                                // Each call parses the pack URI again, loading the image from the
                                // BoardUILibrary assembly resources; a renamed or moved image
                                // makes this throw at conversion time.
                                return imageConverter.ConvertFromString("pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/Excel.png");

                            // 15 Word File
                            case DataTypeEnum.WordFile:
                                return imageConverter.ConvertFromString("pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/Word.png");

                            // 16 PowerPoint File
                            case DataTypeEnum.PowerPointFile:
                                return imageConverter.ConvertFromString("pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/PowerPoint.png");

                            // 12 Text File
                            case DataTypeEnum.TextFile:
                                return imageConverter.ConvertFromString("pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/Edit.png");

                            // 18 Pdf File
                            case DataTypeEnum.PdfFile:
                                return imageConverter.ConvertFromString("pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/PDF.png");

                            // Any other file
                            default:
                                return imageConverter.ConvertFromString("pack://application:,,,/BoardUILibrary;component/BoardStyles/Common/Images/UnknownDocument.png");
                        }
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
        /// <exception cref="NotImplementedException">Exception is thrown</exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
