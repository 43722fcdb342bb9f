/*
 * Abstract base for gauge user controls. It holds a value, a Min/Max range, decimal digits, a
 * reverse flag and scale bounds, all set through properties. DrawGauge rebuilds the tooltip from
 * those values, then hands rendering to the subclass's DrawSpecificGauge. ValueConverter gives
 * subclasses a shared way to turn a position in the range into a needle angle. A mouse-up with the
 * left button asks the enclosing CockpitControl to check the master layout, and the right button
 * asks it to configure drilldown. Serialization overrides keep the content, visibility and tooltip
 * out of saved output.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;
using BoardClientLibrary;
using BoardSharedStructures;
using BoardUtilities.Globalization;



namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for AbstractGauge.
    /// </summary>
    public abstract class AbstractGauge:UserControl
    {


        /// <summary>
        /// Current reading; DrawGauge shows it in the tooltip and subclasses clamp it to Min/Max
        /// before drawing.
        /// </summary>
        protected double _value;
        /// <summary>
        /// Used as the "N" format precision, so 2 gives the format "N2" and 1234.567 shows as
        /// 1,234.57.
        /// </summary>
        protected int _decDigits;
        /// <summary>
        /// Set only through the write-only Reverse property; subclasses read it to pick the end the
        /// needle starts from.
        /// </summary>
        protected bool _reverse;
        protected double _scaleMax;
        protected double _scaleMin;

        private double _min;
        private double _max;

        protected abstract void DrawSpecificGauge(CockpitControl control, Block block, bool disableAnimation, Brush gaugeColor, Brush foreground, FontFamily fontfamily, FontStyle fontstyle, double fontsize, FontWeight fontweight);
        
        /// <summary>
        /// Defaults to true, so scale drawing is allowed until CanDrawScale is set false.
        /// </summary>
        protected bool _canDrawScale = true;

          protected AbstractGauge()
        {
            // MouseUp is used instead of MouseLeftButtonUp so the right button also reaches the
            // handler, which tells the two buttons apart.
            this.MouseUp += AbstractGauge_MouseLeftButtonUp;

        }

        
        private void AbstractGauge_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // If there is no CockpitControl ancestor, the event is left unhandled and keeps
                // bubbling.
                DependencyObject control = BoardClientUtils.FindParent(this, typeof(CockpitControl));
                if (control != null)
                {
                    ((CockpitControl) control).CheckForMasterLayout(this);
                    e.Handled = true;
                }
               

            }
            else if (e.ChangedButton == MouseButton.Right)

            {
                DependencyObject control = BoardClientUtils.FindParent(this, typeof(CockpitControl));
                if (control != null)
                {
                    ((CockpitControl)control).ConfigureDrilldown(this);
                    e.Handled = true;
                }
              
            }

        }



        /// <summary>
        /// Maps value/maxValue to an angle; with GAUGEMIN -145 and GAUGEMAX 145, a fraction of 0
        /// gives -145, 0.5 gives 0.5*290-145 = 0, and 1 gives 145.
        /// </summary>
        protected double ValueConverter(double value, double maxValue, double GAUGEMAX,double GAUGEMIN)
        {
            double perc = (value / maxValue);
            // 0/0 yields NaN in floating point, so an empty range with a zero value is pinned to
            // the start position.
            if(value==0 && maxValue==0)
            {
                perc = 0;
            }
            if (GAUGEMIN != 0)
            {
                return perc * (GAUGEMAX - GAUGEMIN) - GAUGEMAX;
            }
            else
            {
                // With a zero minimum the angle is simply the fraction of GAUGEMAX, e.g. 0.5 of
                // 145 gives 72.5.
                return perc * (GAUGEMAX);

            }

        }

        

        protected override bool ShouldSerializeProperty(DependencyProperty dp)
        {
            // Image.VisibilityProperty is the inherited UIElement field, so this covers Visibility
            // on any gauge; the tooltip is rebuilt on every draw anyway.
            if (dp == Image.VisibilityProperty || dp == ToolTipProperty || dp == ToolTipService.ShowDurationProperty)
            {
                return false; //has no meaining when serializing
            }
            return base.ShouldSerializeProperty(dp);
        }

        public void DrawGauge(CockpitControl control, Block block, bool disableAnimation, Brush gaugeColor, Brush foreground, FontFamily fontfamily, FontStyle fontstyle, double fontsize, FontWeight fontweight)
        {

            // Title must be non-null here because Trim is called on it directly.
            StringBuilder toolTip = new StringBuilder(Title.Trim()); 
            toolTip.Append(": "); 
            toolTip.AppendLine(this._value.ToString("N" + this._decDigits));
            toolTip.Append(Localize.Me("Min: "));
            toolTip.AppendLine(this.Min.ToString("N" + this._decDigits));
            toolTip.Append(Localize.Me("Max: ")); 
            toolTip.Append(this.Max.ToString("N" + this._decDigits));

            this.ToolTip = toolTip.ToString();
            // Show duration is in milliseconds, so the tooltip stays up for 100 seconds.
            ToolTipService.SetShowDuration(this, 100000);

            // A transparent color is passed on as null, and subclasses treat null as keeping their
            // own background fill.
            DrawSpecificGauge(control, block, disableAnimation, gaugeColor.IsTransparent() ? null : gaugeColor, foreground, fontfamily, fontstyle, fontsize, fontweight);
        }

        /// <summary>
        /// Returning false keeps the control's XAML-built content out of serialized output.
        /// </summary>
        public override bool ShouldSerializeContent()
        {
            return false;
        }

       
        #region Properties

        /// <summary>
        /// Marked obsolete as an error, so any use fails to compile; the getter always returns 0
        /// and the setter discards its value.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Not reliable", true)]
        [XmlIgnore]
        public int Elementidx
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }
        

        

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Not reliable", true)]
        [XmlIgnore]
        public int Entityidx
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        /// <summary>
        /// Content visibility lets the designer serializer write RowPosition, unlike the Hidden
        /// runtime values below.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public int RowPosition
        {
            get;
            set;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string Title
        {
            get;
            set;
        }

      

        /// <summary>
        /// Hidden and XmlIgnore keep this runtime value out of both designer and XML serialization;
        /// the same holds for the properties that follow.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public int DecDigits
        {
            get { return this._decDigits; }
            set { this._decDigits = value; }
        }
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public double Max
        {
            get { return this._max; }
            set { this._max = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public double Min
        {
            get { return this._min; }
            set { this._min = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public double Value
        {
            get { return this._value; }
            set { this._value = value; }
        }

        /// <summary>
        /// There is no getter, so code outside the class cannot read the flag back.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public bool Reverse
        {
            set { this._reverse = value; }
        }

        [XmlIgnore]
    
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double MaxScale
        {
            get { return this._scaleMax; }
            set { this._scaleMax = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public double MinScale
        {
            get { return this._scaleMin; }
            set { this._scaleMin = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore]
        public bool CanDrawScale
        {
            get { return this._canDrawScale; }
            set { this._canDrawScale = value; }
        }
        #endregion
    }
}
