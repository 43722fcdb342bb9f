/*
 * Lets the user pick a heatmap gradient by clicking. The control exposes the predefined gradients,
 * keyed by colorizer type, for its XAML to show. Pressing the left mouse button on a Border bound
 * to one of those key/value entries builds a gradient colorizer from that entry's stops. It then
 * hands the key and the new colorizer to the LegendItem set as this control's data context.
 */
namespace BoardToolbox.Controls
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    using BoardClientLibrary.ToolboxControls.Heatmap;

    using BoardUtilities.Globalization;

    using Telerik.Windows.Controls.HeatMap;

    /// <summary>
    /// The heatmap colorizer selector.
    /// </summary>
    public partial class ColorizerSelector : UserControl
    {
        /// <summary>
        /// Gets all of the predefined colorizers.
        /// </summary>
        public Dictionary<ColorizerKeyType, GradientStopCollection> AllColorizers
        {
            get
            {
                return ColorizersHelper.AllColorizers;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorizerSelector"/> class.
        /// </summary>
        public ColorizerSelector()
        {
            this.InitializeComponent();
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicks from a sender that is not a Border, or made while no LegendItem is the data
            // context, are ignored.
            var border = sender as Border;
            var dataContext = DataContext as LegendItem;
            if (border == null || dataContext == null)
            {
                return;
            }

            // sets the colorizer
            var colorizer = new HeatMapValueGradientColorizer { GradientStops = ((KeyValuePair<ColorizerKeyType, GradientStopCollection>)border.DataContext).Value };

            // saves it
            ColorizerKeyType key = ((KeyValuePair<ColorizerKeyType, GradientStopCollection>)border.DataContext).Key;
            // The cast of border.DataContext assumes the clicked Border is bound to a dictionary
            // entry; any other data context throws an InvalidCastException.
            dataContext.UpdateColorizer(key, colorizer);
        }
    }
}
