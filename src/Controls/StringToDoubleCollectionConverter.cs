/*
 * Maps a dash style name to a WPF dash array for a stroke, with an empty array for names it
 * doesn't know. The table is built once per converter instance, so repeated lookups of one name on
 * the same instance return the same DoubleCollection object. ConvertBack throws, so only one-way
 * bindings work.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Media;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Converts a dash style name to its dash array
    /// </summary>
    public class StringToDoubleCollectionConverter : BaseConverter<StringToDoubleCollectionConverter>, IValueConverter
    {
        /// <summary>
        /// Entries alternate dash and gap lengths in units of stroke thickness, so { 2, 2 } draws a
        /// dash two thicknesses long, then an equal gap; Solid is empty, which draws a continuous
        /// line.
        /// </summary>
        private readonly Dictionary<string, DoubleCollection> _dashArrayDictionary = new Dictionary<string, DoubleCollection>
        {
            { "Solid", ArrayExtension.ToDoubleCollection(new double[0]) },
            { "Dash", ArrayExtension.ToDoubleCollection(new double[] { 2, 2 }) },
            { "DashDot", ArrayExtension.ToDoubleCollection(new double[] { 2, 2, 0, 2 }) },
            { "Dot", ArrayExtension.ToDoubleCollection(new double[] { 0, 2 }) },
            { "DashDotDot", ArrayExtension.ToDoubleCollection(new double[] { 2, 2, 0, 2, 0, 2 }) }
        };

        /// <summary>
        /// Converts the dash style name to its dash array.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var dashStyle = value as string;
            // The dictionary uses the default case-sensitive string comparer, so "dash" is not
            // found and ends up here.
            if (string.IsNullOrEmpty(dashStyle) || !_dashArrayDictionary.ContainsKey(dashStyle))
            {
                // A new empty collection on each call, which draws the stroke solid.
                return new DoubleCollection();
            }

            return _dashArrayDictionary[dashStyle];
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
