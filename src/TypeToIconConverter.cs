/*
 * WPF value converter that turns a ToolboxControlType into a pack URI string for an icon in the
 * BoardUILibrary assembly's Images/Controls folder. It works one way only: ConvertBack throws
 * NotSupportedException, so a binding that writes back through it fails.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace BoardToolbox
{
    public class TypeToIconConverter : IValueConverter
    {
        #region IValueConverter Members
        /// <summary>
        /// Parameter, target type and culture are ignored; only the value matters.
        /// </summary>
        public Object Convert(Object value, Type targetType, Object parameter,
          System.Globalization.CultureInfo culture)
        {
            if (value is ToolboxControlType)
            {
                ToolboxControlType type = (ToolboxControlType)value;

                // Each case returns a pack URI string rather than an image object, so whatever
                // consumes the result must accept or convert a string.
                switch (type)
                {
                    case ToolboxControlType.Matrix:
                        {
                            return "pack://application:,,,/BoardUILibrary;component/Images/Controls/Matrix_32.png";
                        }
                    case ToolboxControlType.Folder:
                        {
                            return "pack://application:,,,/BoardUILibrary;component/Images/Controls/Folder_32.png";
                        }
                    case ToolboxControlType.DataView:
                        {
                            return "pack://application:,,,/BoardUILibrary;component/Images/Controls/Dataview_32.png";
                        }
                    case ToolboxControlType.Panel:
                        {
                            return "pack://application:,,,/BoardUILibrary;component/Images/Controls/Panel_32.png";
                        }
                    case ToolboxControlType.Carousel:
                        {
                            return "pack://application:,,,/BoardUILibrary;component/Images/Controls/Carousel_32.png";
                        }
                    case ToolboxControlType.Book:
                        {
                            return "pack://application:,,,/BoardUILibrary;component/Images/Controls/Book_32.png";
                        }
                    case ToolboxControlType.Trellis:
                        {
                            return "pack://application:,,,/BoardUILibrary;component/Images/Controls/Trellis_32.png";
                        }
                    case ToolboxControlType.TileView:
                        {
                            return "pack://application:,,,/BoardUILibrary;component/Images/Controls/Tileview_32.png";
                        }
                    case ToolboxControlType.Navigation:
                        {
                            // Navigation uses the Menu_32 image rather than one named after the
                            // type.
                            return "pack://application:,,,/BoardUILibrary;component/Images/Controls/Menu_32.png";
                        }
                    case ToolboxControlType.Chart:
                        {
                            return "pack://application:,,,/BoardUILibrary;component/Images/Controls/Chart_32.png";
                        }
                    case ToolboxControlType.Heatmap:
                        {
                            return "pack://application:,,,/BoardUILibrary;component/Images/Controls/HeatMap_32.png";
                        }
                    case ToolboxControlType.Treemap:
                        {
                            return "pack://application:,,,/BoardUILibrary;component/Images/Controls/Treemap_32.png";
                        }
                    case ToolboxControlType.Map:
                        {
                            return "pack://application:,,,/BoardUILibrary;component/Images/Controls/Map_32.png";
                        }
                    case ToolboxControlType.Timebar:
                        {
                            return "pack://application:,,,/BoardUILibrary;component/Images/Controls/TimeBar_32.png";
                        }
                }
            }

            // Reached for null, for any value of another type, for numeric values that match no
            // case, and for Preview, which has no case above.
            return null;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter,
          System.Globalization.CultureInfo culture)
        {
            // No mapping from an icon path back to a type exists; a TwoWay or OneWayToSource
            // binding that reaches this throws.
            throw new NotSupportedException();
        }
        #endregion
    }
}
