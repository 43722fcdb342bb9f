/*
 * Exposes the grid-area and legend margins of the charts in ReferenceObjs as bindable properties.
 * Each getter reads the first ChartControl found, and each setter writes to every ChartControl and
 * then raises its own notification. With Shift held, setting one side also moves the opposite side
 * by the reverse amount, so the sum of the pair stays the same. m_DoNotRefresh keeps that mirror
 * step from running inside another one. The two margin-type flags map true to ScreenPercentage and
 * false to Pixel, and all ten properties are re-announced when ReferenceObjs is replaced.
 */
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using BoardToolbox.Controls;

namespace BoardToolbox
{
    /// <summary>
    /// Interaction logic for ChartExtendedMarginConfiguration.xaml
    /// </summary>
    public partial class ChartExtendedMarginConfiguration
    {
        /// <summary>
        /// Raised only while a setter adjusts the opposite side of a pair. Any setter entered while
        /// it is raised skips its own Shift mirror step and sets only its own side.
        /// </summary>
        private bool m_DoNotRefresh;

        /// <summary>
        /// The handler is subscribed before InitializeComponent, so any ReferenceObjs change raised
        /// from that point on already refreshes the margin bindings.
        /// </summary>
        public ChartExtendedMarginConfiguration()
        {
            GroupName = BoardUtilities.Globalization.Localize.Me("Margins");
            PropertyChanged += ChartExtendedMarginConfigurationPropertyChanged;
            InitializeComponent();
        }

        /// <summary>
        /// Only a change of ReferenceObjs matters here. Every margin property is then re-announced,
        /// because each getter reads from whichever chart is now first in the selection.
        /// </summary>
        private void ChartExtendedMarginConfigurationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "ReferenceObjs") 
                return;

            NotifyPropertyChanged("ChartLegendMarginType");
            NotifyPropertyChanged("LegendMarginLeft");
            NotifyPropertyChanged("LegendMarginRight");
            NotifyPropertyChanged("LegendMarginTop");
            NotifyPropertyChanged("LegendMarginBottom");

            NotifyPropertyChanged("GridAreaMarginType");
            NotifyPropertyChanged("GridAreaMarginLeft");
            NotifyPropertyChanged("GridAreaMarginRight");
            NotifyPropertyChanged("GridAreaMarginTop");
            NotifyPropertyChanged("GridAreaMarginBottom");
        }

        /// <summary>
        /// Left margin of the grid area. It reads 0 when ReferenceObjs is null or holds no
        /// ChartControl, and setting it on such a selection changes nothing but still raises the
        /// notification.
        /// </summary>
        public double GridAreaMarginLeft
        {
            get
            {
                if (ReferenceObjs != null)
                {
                    // Only the first chart is read, so with several charts selected the field
                    // shows that chart's value even if the others differ.
                    var chart = ReferenceObjs.OfType<ChartControl>().FirstOrDefault();
                    if (chart != null)
                        return chart.ChartConfigurationProperties.GridAreaMarginLeft;
                }
                return default(double);
            }
            set
            {
                if (ReferenceObjs != null)
                {
                    // OfType skips any entry that is not a ChartControl, and each chart is updated
                    // on its own.
                    foreach (var chart in ReferenceObjs.OfType<ChartControl>())
                    {
                        // Holding Shift turns the edit into a move of the pair: the right side
                        // takes the opposite of the change made to the left.
                        if (((Keyboard.Modifiers & ModifierKeys.Shift) > 0) && !m_DoNotRefresh)
                        {
                            // The flag must be raised before the mirror step and lowered after it,
                            // so the opposite setter never mirrors back.
                            m_DoNotRefresh = true;
                            // Example: left 10, right 20, new left 15 is a change of 5, so right
                            // becomes 20 - 5 = 15 and left + right stays 30. Each chart uses its
                            // own current left, so charts with different margins keep their own
                            // sums.
                            chart.ChartConfigurationProperties.GridAreaMarginRight -= value - chart.ChartConfigurationProperties.GridAreaMarginLeft;
                            // Raised inside the loop, so with several charts it fires once per
                            // chart.
                            NotifyPropertyChanged("GridAreaMarginRight");
                            m_DoNotRefresh = false;
                        }
                        // The new value is stored only after the mirror step, because that step
                        // needs the old left value to compute the change.
                        chart.ChartConfigurationProperties.GridAreaMarginLeft = value;
                    }
                }
                NotifyPropertyChanged("GridAreaMarginLeft");
            }
        }
        /// <summary>
        /// Same pattern as GridAreaMarginLeft with the sides swapped: with Shift held, the left
        /// margin moves by the reverse of the change to the right.
        /// </summary>
        public double GridAreaMarginRight
        {
            get
            {
                if (ReferenceObjs != null)
                {
                    var chart = ReferenceObjs.OfType<ChartControl>().FirstOrDefault();
                    if (chart != null)
                        return chart.ChartConfigurationProperties.GridAreaMarginRight;
                }
                return default(double);
            }
            set
            {
                if (ReferenceObjs != null)
                {
                    foreach (var chart in ReferenceObjs.OfType<ChartControl>())
                    {
                        if (((Keyboard.Modifiers & ModifierKeys.Shift) > 0) && !m_DoNotRefresh)
                        {
                            m_DoNotRefresh = true;
                            // Example: right 20, left 10, new right 25 is a change of 5, so left
                            // becomes 10 - 5 = 5.
                            chart.ChartConfigurationProperties.GridAreaMarginLeft -= value - chart.ChartConfigurationProperties.GridAreaMarginRight;
                            NotifyPropertyChanged("GridAreaMarginLeft");
                            m_DoNotRefresh = false;
                        }
                        chart.ChartConfigurationProperties.GridAreaMarginRight = value;
                    }
                }
                NotifyPropertyChanged("GridAreaMarginRight");
            }
        }
        /// <summary>
        /// Top and bottom counterpart of GridAreaMarginLeft. With Shift held, the bottom margin
        /// takes the reverse of the change to the top, which keeps top + bottom constant.
        /// </summary>
        public double GridAreaMarginTop
        {
            get
            {
                if (ReferenceObjs != null)
                {
                    var chart = ReferenceObjs.OfType<ChartControl>().FirstOrDefault();
                    if (chart != null)
                        return chart.ChartConfigurationProperties.GridAreaMarginTop;
                }
                return default(double);
            }
            set
            {
                if (ReferenceObjs != null)
                {
                    foreach (var chart in ReferenceObjs.OfType<ChartControl>())
                    {
                        if (((Keyboard.Modifiers & ModifierKeys.Shift) > 0) && !m_DoNotRefresh)
                        {
                            m_DoNotRefresh = true;
                            chart.ChartConfigurationProperties.GridAreaMarginBottom -= value - chart.ChartConfigurationProperties.GridAreaMarginTop;
                            NotifyPropertyChanged("GridAreaMarginBottom");
                            m_DoNotRefresh = false;
                        }
                        chart.ChartConfigurationProperties.GridAreaMarginTop = value;
                    }
                }
                NotifyPropertyChanged("GridAreaMarginTop");
            }
        }
        /// <summary>
        /// Mirror of GridAreaMarginTop. With Shift held, the top margin moves by the reverse
        /// change, computed from the old bottom value before the new one is stored.
        /// </summary>
        public double GridAreaMarginBottom
        {
            get
            {
                if (ReferenceObjs != null)
                {
                    var chart = ReferenceObjs.OfType<ChartControl>().FirstOrDefault();
                    if (chart != null)
                        return chart.ChartConfigurationProperties.GridAreaMarginBottom;
                }
                return default(double);
            }
            set
            {
                if (ReferenceObjs != null)
                {
                    foreach (var chart in ReferenceObjs.OfType<ChartControl>())
                    {
                        if (((Keyboard.Modifiers & ModifierKeys.Shift) > 0) && !m_DoNotRefresh)
                        {
                            m_DoNotRefresh = true;
                            chart.ChartConfigurationProperties.GridAreaMarginTop -= value - chart.ChartConfigurationProperties.GridAreaMarginBottom;
                            NotifyPropertyChanged("GridAreaMarginTop");
                            m_DoNotRefresh = false;
                        }
                        chart.ChartConfigurationProperties.GridAreaMarginBottom = value;
                    }
                }
                NotifyPropertyChanged("GridAreaMarginBottom");
            }
        }

        /// <summary>
        /// True when the first chart's grid-area margins use ScreenPercentage, and false for any
        /// other type or when there is no chart. Setting it applies the type to every chart without
        /// converting the four margin values.
        /// </summary>
        public bool GridAreaMarginType
        {
            get
            {
                if (ReferenceObjs != null)
                {
                    var chart = ReferenceObjs.OfType<ChartControl>().FirstOrDefault();
                    if (chart != null)
                        return chart.ChartConfigurationProperties.GridAreaMarginType == Infragistics.Windows.Chart.MarginType.ScreenPercentage;
                }
                return default(bool);
            }
            set
            {
                if (ReferenceObjs != null)
                {
                    foreach (var chart in ReferenceObjs.OfType<ChartControl>())
                    {
                        chart.ChartConfigurationProperties.GridAreaMarginType = value ? Infragistics.Windows.Chart.MarginType.ScreenPercentage : Infragistics.Windows.Chart.MarginType.Pixel;
                    }
                }
                NotifyPropertyChanged("GridAreaMarginType");
            }
        }

        /// <summary>
        /// Legend counterpart of GridAreaMarginLeft, working on each chart's LegendMarginLeft and
        /// LegendMarginRight with the same Shift mirroring.
        /// </summary>
        public double LegendMarginLeft
        {
            get
            {
                if (ReferenceObjs != null)
                {
                    var chart = ReferenceObjs.OfType<ChartControl>().FirstOrDefault();
                    if (chart != null)
                        return chart.ChartConfigurationProperties.LegendMarginLeft;
                }
                return default(double);
            }
            set
            {
                if (ReferenceObjs != null)
                {
                    foreach (var chart in ReferenceObjs.OfType<ChartControl>())
                    {
                        if (((Keyboard.Modifiers & ModifierKeys.Shift) > 0) && !m_DoNotRefresh)
                        {
                            m_DoNotRefresh = true;
                            // Example: legend left 4, right 6, new left 1 is a change of -3, so
                            // right grows to 6 + 3 = 9.
                            chart.ChartConfigurationProperties.LegendMarginRight -= value - chart.ChartConfigurationProperties.LegendMarginLeft;
                            NotifyPropertyChanged("LegendMarginRight");
                            m_DoNotRefresh = false;
                        }
                        chart.ChartConfigurationProperties.LegendMarginLeft = value;
                    }
                }
                NotifyPropertyChanged("LegendMarginLeft");
            }
        }
        /// <summary>
        /// With Shift held, the legend's left margin moves by the reverse of the change to the
        /// right.
        /// </summary>
        public double LegendMarginRight
        {
            get
            {
                if (ReferenceObjs != null)
                {
                    var chart = ReferenceObjs.OfType<ChartControl>().FirstOrDefault();
                    if (chart != null)
                        return chart.ChartConfigurationProperties.LegendMarginRight;
                }
                return default(double);
            }
            set
            {
                if (ReferenceObjs != null)
                {
                    foreach (var chart in ReferenceObjs.OfType<ChartControl>())
                    {
                        if (((Keyboard.Modifiers & ModifierKeys.Shift) > 0) && !m_DoNotRefresh)
                        {
                            m_DoNotRefresh = true;
                            chart.ChartConfigurationProperties.LegendMarginLeft -= value - chart.ChartConfigurationProperties.LegendMarginRight;
                            NotifyPropertyChanged("LegendMarginLeft");
                            m_DoNotRefresh = false;
                        }
                        chart.ChartConfigurationProperties.LegendMarginRight = value;
                    }
                }
                NotifyPropertyChanged("LegendMarginRight");
            }
        }
        /// <summary>
        /// With Shift held, the legend's bottom margin takes the reverse of the change to the top.
        /// </summary>
        public double LegendMarginTop
        {
            get
            {
                if (ReferenceObjs != null)
                {
                    var chart = ReferenceObjs.OfType<ChartControl>().FirstOrDefault();
                    if (chart != null)
                        return chart.ChartConfigurationProperties.LegendMarginTop;
                }
                return default(double);
            }
            set
            {
                if (ReferenceObjs != null)
                {
                    foreach (var chart in ReferenceObjs.OfType<ChartControl>())
                    {
                        if (((Keyboard.Modifiers & ModifierKeys.Shift) > 0) && !m_DoNotRefresh)
                        {
                            m_DoNotRefresh = true;
                            chart.ChartConfigurationProperties.LegendMarginBottom -= value - chart.ChartConfigurationProperties.LegendMarginTop;
                            NotifyPropertyChanged("LegendMarginBottom");
                            m_DoNotRefresh = false;
                        }
                        chart.ChartConfigurationProperties.LegendMarginTop = value;
                    }
                }
                NotifyPropertyChanged("LegendMarginTop");
            }
        }
        /// <summary>
        /// With Shift held, the legend's top margin takes the reverse of the change to the bottom.
        /// </summary>
        public double LegendMarginBottom
        {
            get
            {
                if (ReferenceObjs != null)
                {
                    var chart = ReferenceObjs.OfType<ChartControl>().FirstOrDefault();
                    if (chart != null)
                        return chart.ChartConfigurationProperties.LegendMarginBottom;
                }
                return default(double);
            }
            set
            {
                if (ReferenceObjs != null)
                {
                    foreach (var chart in ReferenceObjs.OfType<ChartControl>())
                    {
                        if (((Keyboard.Modifiers & ModifierKeys.Shift) > 0) && !m_DoNotRefresh)
                        {
                            m_DoNotRefresh = true;
                            chart.ChartConfigurationProperties.LegendMarginTop -= value - chart.ChartConfigurationProperties.LegendMarginBottom;
                            NotifyPropertyChanged("LegendMarginTop");
                            m_DoNotRefresh = false;
                        }
                        chart.ChartConfigurationProperties.LegendMarginBottom = value;
                    }
                }
                NotifyPropertyChanged("LegendMarginBottom");
            }
        }

        /// <summary>
        /// Legend counterpart of GridAreaMarginType, where true means ScreenPercentage and false
        /// means Pixel. Bindings must use the name ChartLegendMarginType, not the LegendMarginType
        /// it wraps.
        /// </summary>
        public bool ChartLegendMarginType
        {
            get
            {
                if (ReferenceObjs != null)
                {
                    var chart = ReferenceObjs.OfType<ChartControl>().FirstOrDefault();
                    if (chart != null)
                        return chart.ChartConfigurationProperties.LegendMarginType == Infragistics.Windows.Chart.MarginType.ScreenPercentage;
                }
                return default(bool);
            }
            set
            {
                if (ReferenceObjs != null)
                {
                    foreach (var chart in ReferenceObjs.OfType<ChartControl>())
                        chart.ChartConfigurationProperties.LegendMarginType = value ? Infragistics.Windows.Chart.MarginType.ScreenPercentage : Infragistics.Windows.Chart.MarginType.Pixel;
                }
                NotifyPropertyChanged("ChartLegendMarginType");
            }
        }
    }
}
