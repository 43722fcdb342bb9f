/*
 * Creates gauge controls from a GaugeType value and stores keyed positions with four coordinates.
 * GaugeFactory maps enum members to new control instances; some members share a class, and
 * unmatched members fall back to Gauge. CockpitPosition keeps top, left, height and width, each
 * NaN until assigned. CockpitPositionHashtable stores these positions by string key on a
 * serializable hashtable whose key and value types are set in its constructor. A routed event
 * argument type that adds no data is also declared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BoardToolbox.Controls.Half;
using BoardToolbox.Controls.Full;
using BoardToolbox.Controls.Linear;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    /// Custom eventArgs.
    public class GaugeRenderedEventArgs : RoutedEventArgs
    {
        #region Costruttori
        /// <summary>
        /// Adds nothing to RoutedEventArgs; only the type distinguishes these arguments.
        /// </summary>
        public GaugeRenderedEventArgs() : base()
        {
        }
        #endregion
    }

    public class GaugeFactory
    {
        public static AbstractGauge CreateGaugeFromType(GaugeType type)
        {
            // Every call returns a new instance, so callers never share a gauge.
            switch (type)
            {
                case GaugeType.GAUGE1: return new Full.GAUGE1();
                case GaugeType.GAUGE2: return new Full.GAUGE2();
                case GaugeType.GAUGE3: return new Full.GAUGE3();
                case GaugeType.Gauge4: return new Gauge4();
                case GaugeType.Gauge5: return new Gauge5();
                // Size1Gauge1 produces the same Full.GAUGE1 class as GAUGE1.
                case GaugeType.Size1Gauge1: return new Full.GAUGE1();
                case GaugeType.VerticalGauge1: return new VerticalGauge1();
                case GaugeType.VerticalGauge2: return new VerticalGauge2();
                case GaugeType.HorizontalGauge1: return new HorizontalGauge1();
                case GaugeType.HorizontalGauge2: return new HorizontalGauge2();
                case GaugeType.RectangleAlert: return new RectangleAlert();
                case GaugeType.CircleAlert: return new CircleAlert();
                //Half Gauges
                case GaugeType.HALFGAUGE1: return new Half.GAUGE1();
                case GaugeType.HALFGAUGE2: return new Half.GAUGE2();
                case GaugeType.HALFGAUGE3: return new Half.GAUGE3();
                case GaugeType.HALFGAUGE4: return new Half.GAUGE4();
                case GaugeType.HALFGAUGE5: return new Half.GAUGE5();
                // HALFGAUGE1SIZE1 produces the same Half.GAUGE1 class as HALFGAUGE1.
                case GaugeType.HALFGAUGE1SIZE1: return new Half.GAUGE1();

                //Full Gauges
                case GaugeType.FULLGAUGE4: return new Full.GAUGE4();
                case GaugeType.FULLGAUGE5: return new Full.GAUGE5();
                
                // Any GaugeType value not listed above gets a plain Gauge rather than an
                // exception.
                default: return new Gauge();
            }
        }
    }    

    public class CockpitPosition
    {
        /// <summary>
        /// Each coordinate starts as NaN, so a position that was never set reads NaN rather than 0.
        /// </summary>
        private double m_Top = double.NaN;
        private double m_Left = double.NaN;
        private double m_Height = double.NaN;
        private double m_Width = double.NaN;

        [DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public double Top
        {
            get { return m_Top; }
            set { m_Top = value; }
        }

        [DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public double Left
        {
            get { return m_Left; }
            set { m_Left = value; }
        }

        [DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public double Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

        [DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public double Width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }
    }

    public class CockpitPositionHashtable : SerializableHashtable
    {
        #region Constructors

        public CockpitPositionHashtable()
            : base()
        {
            // These base-class fields declare the entry types as String keys and CockpitPosition
            // values.
            this.typeOfKey = typeof(String);
            this.typeOfValue = typeof(CockpitPosition);
        }

        #endregion

        #region public methods

        public virtual void AddOrReplace(String key, CockpitPosition value)
        {
            // An existing key has its value overwritten instead of being passed to Add, so
            // repeated keys replace the old position.
            if (data.ContainsKey(key))
                data[key] = value;
            else
                data.Add(key, value);
        }

        public virtual Boolean Contains(String key)
        {
            return data.Contains(key);
        }

        public virtual Boolean ContainsKey(String key)
        {
            return data.ContainsKey(key);
        }

        public virtual Boolean ContainsValue(CockpitPosition value)
        {
            return data.ContainsValue(value);
        }

        public virtual void Remove(String key)
        {
            data.Remove(key);
        }

        public virtual CockpitPosition this[String key]
        {
            get
            {
                // The stored object is cast back to CockpitPosition on read.
                return (CockpitPosition)data[key];
            }
            set { data[key] = value; }
        }
        #endregion
    }
}
