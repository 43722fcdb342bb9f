// Stand-in for the Infragistics WPF 12.1 chart series and data points, written from the way
// BoardToolbox fills and reads them. They hold what is set and tell bindings of their changes.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;

namespace Infragistics.Windows.Chart
{
    /// <summary>
    /// A series of data points.
    /// </summary>
    public class Series : INotifyPropertyChanged
    {
        private readonly DataPointCollection m_DataPoints;
        private string m_Name = string.Empty;
        private string m_Label = string.Empty;
        private string m_AxisX = string.Empty;
        private string m_AxisY = string.Empty;
        private ChartType m_ChartType;
        private Brush m_Fill;
        private Marker m_Marker;
        private object m_ExtraParameters;

        /// <summary>
        /// Creates an empty series.
        /// </summary>
        public Series()
        {
            m_DataPoints = new DataPointCollection(this);
        }

        /// <summary>Raised when a property changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The name of the series.</summary>
        public string Name
        {
            get { return m_Name; }
            set { Set(ref m_Name, value, "Name"); }
        }

        /// <summary>The text shown for the series.</summary>
        public string Label
        {
            get { return m_Label; }
            set { Set(ref m_Label, value, "Label"); }
        }

        /// <summary>The name of the horizontal axis; empty for the primary one.</summary>
        public string AxisX
        {
            get { return m_AxisX; }
            set { Set(ref m_AxisX, value, "AxisX"); }
        }

        /// <summary>The name of the vertical axis; empty for the primary one.</summary>
        public string AxisY
        {
            get { return m_AxisY; }
            set { Set(ref m_AxisY, value, "AxisY"); }
        }

        /// <summary>How the series is drawn.</summary>
        public ChartType ChartType
        {
            get { return m_ChartType; }
            set { Set(ref m_ChartType, value, "ChartType"); }
        }

        /// <summary>The fill of the series; null for the chart's own colour.</summary>
        public Brush Fill
        {
            get
            {
                return m_Fill;
            }

            set
            {
                if (Set(ref m_Fill, value, "Fill"))
                {
                    foreach (var point in m_DataPoints)
                    {
                        point.OnActualFillChanged();
                    }
                }
            }
        }

        /// <summary>The markers of the series; null for none.</summary>
        public Marker Marker
        {
            get { return m_Marker; }
            set { Set(ref m_Marker, value, "Marker"); }
        }

        /// <summary>Any object the application attaches to the series.</summary>
        public object ExtraParameters
        {
            get { return m_ExtraParameters; }
            set { Set(ref m_ExtraParameters, value, "ExtraParameters"); }
        }

        /// <summary>The data points.</summary>
        public DataPointCollection DataPoints
        {
            get { return m_DataPoints; }
        }

        private bool Set<T>(ref T field, T value, string propertyName)
        {
            return PropertyChange.Set(this, PropertyChanged, ref field, value, propertyName);
        }
    }

    /// <summary>
    /// The series of a chart.
    /// </summary>
    public class SeriesCollection : ObservableCollection<Series>
    {
    }

    /// <summary>
    /// One value of a series.
    /// </summary>
    public class DataPoint : INotifyPropertyChanged
    {
        private readonly ChartParameterCollection m_ChartParameters = new ChartParameterCollection();
        private double m_Value;
        private string m_Label;
        private bool m_NullValue;
        private object m_ToolTip;
        private object m_ExtraParameters;
        private Brush m_Fill;

        /// <summary>Raised when a property changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The value.</summary>
        public double Value
        {
            get { return m_Value; }
            set { Set(ref m_Value, value, "Value"); }
        }

        /// <summary>The text of the point's category.</summary>
        public string Label
        {
            get { return m_Label; }
            set { Set(ref m_Label, value, "Label"); }
        }

        /// <summary>Whether the point has no value and is left out.</summary>
        public bool NullValue
        {
            get { return m_NullValue; }
            set { Set(ref m_NullValue, value, "NullValue"); }
        }

        /// <summary>The tooltip of the point.</summary>
        public object ToolTip
        {
            get { return m_ToolTip; }
            set { Set(ref m_ToolTip, value, "ToolTip"); }
        }

        /// <summary>Any object the application attaches to the point.</summary>
        public object ExtraParameters
        {
            get { return m_ExtraParameters; }
            set { Set(ref m_ExtraParameters, value, "ExtraParameters"); }
        }

        /// <summary>The fill of this point; null to use the series' fill.</summary>
        public Brush Fill
        {
            get
            {
                return m_Fill;
            }

            set
            {
                if (Set(ref m_Fill, value, "Fill"))
                {
                    OnActualFillChanged();
                }
            }
        }

        /// <summary>The fill the point is shown with: its own, else its series'.</summary>
        public Brush ActualFill
        {
            get { return m_Fill ?? (Series != null ? Series.Fill : null); }
        }

        /// <summary>Settings of the point, such as explode animations.</summary>
        public ChartParameterCollection ChartParameters
        {
            get { return m_ChartParameters; }
        }

        internal Series Series { get; set; }

        internal void OnActualFillChanged()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("ActualFill"));
            }
        }

        private bool Set<T>(ref T field, T value, string propertyName)
        {
            return PropertyChange.Set(this, PropertyChanged, ref field, value, propertyName);
        }
    }

    /// <summary>
    /// The data points of a series.
    /// </summary>
    public class DataPointCollection : ObservableCollection<DataPoint>
    {
        private readonly Series m_Owner;

        internal DataPointCollection(Series owner)
        {
            m_Owner = owner;
        }

        /// <summary>Takes the point into the series.</summary>
        protected override void InsertItem(int index, DataPoint item)
        {
            item.Series = m_Owner;
            base.InsertItem(index, item);
            item.OnActualFillChanged();
        }

        /// <summary>Puts the point in place of another.</summary>
        protected override void SetItem(int index, DataPoint item)
        {
            item.Series = m_Owner;
            base.SetItem(index, item);
            item.OnActualFillChanged();
        }
    }

    /// <summary>
    /// Stores the new value of a property and tells the listeners of the change.
    /// </summary>
    internal static class PropertyChange
    {
        /// <summary>
        /// Stores <paramref name="value"/> in <paramref name="field"/> and raises
        /// <paramref name="handler"/> for <paramref name="propertyName"/>; false, with nothing
        /// raised, when the value is the one already stored.
        /// </summary>
        internal static bool Set<T>(object sender, PropertyChangedEventHandler handler, ref T field, T value, string propertyName)
        {
            if (Equals(field, value))
            {
                return false;
            }

            field = value;

            if (handler != null)
            {
                handler(sender, new PropertyChangedEventArgs(propertyName));
            }

            return true;
        }
    }
}
