using System.Windows;
using System.Windows.Media;
using BoardSharedStructures;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// AbstractAlert : this is the alert gauge.
    /// </summary>
    public abstract class AbstractAlert : AbstractGauge
    {
        #region Data Members

        /// <summary>
        /// The FillColor.
        /// </summary>
        private System.Windows.Media.Color m_color = System.Windows.Media.Colors.Yellow;
        /// <summary>
        /// This indicates the color of the background under the alert gauge.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color FillColor
        {
            get { return m_color; }
            set { m_color = value; }
        }
        /// <summary>
        /// Contains the current macro value, used to calculate alert brush.
        /// The macro can be restored after qsync.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double AlertByValue { get; set; }
        /// <summary>
        /// Contains the result max value, used to calculate alert brush.
        /// The macro can be restored after qsync.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double ResultMax { get; set; }
        /// <summary>
        /// Contains the result min value, used to calculate alert brush.
        /// The macro can be restored after qsync.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double ResultMin { get; set; }
        /// <summary>
        /// This indicates if the alert desaturation option.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EnableAlertsDesaturation { get; set; }
        #endregion

        /// <summary>
        /// Function to fill the background with the current fill color.
        /// </summary>
        /// <param name="source">When constructing a QueueLinearFloodFiller object you first need to set the 
        /// Bitmap and FillColor properties before calling the FloodFill method. The Bitmap is the source bitmap.</param>
        /// <param name="tolerance">Color tolerance. Please note. The distance used to determine color 
        /// differences is simply based on the differences in each of the red, green and blue colors. 
        /// This can be tweaked and, at once point, used a 3D cylinder but I found it was not really worth the extra execution time.</param>
        /// <param name="x">The X value.</param>
        /// <param name="y">The Y value.</param>
        /// <param name="showAlert">Booleen to indicate if alert is with a '#00' last char in string color.</param>
        public void FillBackground(BitmapBuffer source, int tolerance, double x, double y, bool showAlert)
        {
	        // A collapsed alert does not paint the background at all.
	        if (this.Visibility == System.Windows.Visibility.Collapsed)
          {
            return;
          }

            // When the alert is hidden, only its own shape becomes transparent and the background
            // is still flooded. RestoreBackground undoes the opacity change.
            if (!showAlert)
                this.Opacity = 0.0;

            QueueLinearFloodFiller floodFiller = new QueueLinearFloodFiller(null);
            floodFiller.Bitmap = source;
            floodFiller.FillColor = m_color;
            // The cast keeps only the low 8 bits. For example, a tolerance of 300 becomes 44.
            floodFiller.Tolerance = (byte)tolerance;
            // The flood starts at the truncated point. For example, (12.7, 3.9) seeds the fill at
            // pixel (12, 3). A NaN coordinate skips the fill, but the opacity change above still
            // applies.
            if (!double.IsNaN(x) && !double.IsNaN(y))
                floodFiller.FloodFill(new System.Drawing.Point((int)x, (int)y));
        }

        /// <summary>
        /// Function to restore the alert background default oppacity. (0.9)
        /// </summary>
        public void RestoreBackground()
        {
            // 0.9 matches the opacity that DrawSpecificGauge gives the ellipse.
            this.Opacity = 0.9;
        }

        /// <summary>
        /// Function to return alert background.
        /// </summary>
        /// <param name="block">The block to get data from.</param>
        /// <param name="coreLayout">The corelayout.</param>
        /// <returns>The alert brush is an SolidColorBrush.</returns>
        protected SolidColorBrush GetAlertBrush(Block block, CoreLayout coreLayout)
        {
            Brush alertBrush;

            block.GetAlertBrush(coreLayout, AlertByValue, LTVGenum.Value, ResultMin, ResultMax, out alertBrush, EnableAlertsDesaturation);

            // Returns null when the block produces a brush that is not a SolidColorBrush, and
            // callers must handle that case.
            return (alertBrush as SolidColorBrush);
        }
    }
}
