/*
 * Multi-binding converter that sizes a grid column to the widest name among the configured start
 * folder's direct nodes. It measures each name by laying out a throwaway TextBlock, keeps the
 * largest ActualWidth, and returns it as a fixed GridLength.
 */
using System;
using System.Windows.Data;
using BoardSharedStructures;
using System.Windows.Controls;
using System.Windows;

namespace BoardToolbox.Controls
{
    public class ColumnWidthConverter : IMultiValueConverter
    {        

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double maxWidth = 0;
            // values[0] should be the configuration; any other value is treated as null.
            NavigationControlConfigurationProperties conf = values[0] as NavigationControlConfigurationProperties;
            if (conf == null)
            {
                return null;
            }
            // Folders are skipped, so an empty list or a list with no nodes gives GridLength(0).
            var children = conf.StartFolder.Folders;
            foreach (var item in children)
            {
                if (item is SiteMapNode)
                {

                    TextBlock block = new TextBlock() { Text = ((SiteMapNode)item).Name };                    
                    // The block is arranged and its layout updated so that ActualWidth is set
                    // before it is read.
                    block.Arrange(new Rect(0, 0, 0, 0));
                    block.UpdateLayout();
                    if (maxWidth < block.ActualWidth)
                        maxWidth = block.ActualWidth;
                }
            }
            return new GridLength(maxWidth);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
