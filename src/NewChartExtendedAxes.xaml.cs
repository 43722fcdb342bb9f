using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Forms.Integration;
using BoardToolbox.Controls;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Collections;
using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;

namespace BoardToolbox
{
    /// <summary>
    /// Interaction logic for NewChartExtendedAxes.xaml
    /// </summary>
    public partial class NewChartExtendedAxes : BoardWindowsConfigurationControl, INewChartExtendedAxes
    {
        private DynamicPropertyBag<NewChartConfigurationProperties> _dynamic;

        public List<GridLineRenderMode> StripLinesRenderModes
        {
            get
            {
                return ((IEnumerable)Enum.GetValues(typeof(GridLineRenderMode))).Cast<GridLineRenderMode>().ToList();
            }
        }

        public List<GridLineVisibility> StripLinesVisibilities
        {
            get
            {
                return ((IEnumerable)Enum.GetValues(typeof(GridLineVisibility))).Cast<GridLineVisibility>().ToList();
            }
        }

        public IEnumerable<AxisLabelFitMode> RadarLabelFitModes
        {
            get { return new List<AxisLabelFitMode> { AxisLabelFitMode.None, AxisLabelFitMode.Rotate }; }
        }

        public Visibility CartesianTabVisibility
        {
            get 
            {
                if (ReferenceObjs.Count <= 1 || !ReferenceObjs.Select(it => it.ConfigurationProperties).OfType<NewChartConfigurationProperties>().Any(cp => cp.SelectedChartType == ChartTypes.Cartesian ))
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        public Visibility RadarTabVisibility
        {
            get
            {
                if (ReferenceObjs.Count <= 1 || !ReferenceObjs.Select(it => it.ConfigurationProperties).OfType<NewChartConfigurationProperties>().Any(cp => cp.SelectedChartType == ChartTypes.Radar))
                {
                    return Visibility.Collapsed;
                }
                    
                return Visibility.Visible;
            }
        }

        public bool IsCartesianTabSelected
        {
            get
            {
                var shownCP = ReferenceObjs.Select(it => it.ConfigurationProperties).OfType<NewChartConfigurationProperties>().Where(cp => cp.SelectedChartType != ChartTypes.Pie).ToList();
                return (shownCP.Count() != 1 || shownCP[0].SelectedChartType == ChartTypes.Cartesian);
            }
        }

        public bool IsRadarTabSelected
        {
            get
            {
                var shownCP = ReferenceObjs.Select(it => it.ConfigurationProperties).OfType<NewChartConfigurationProperties>().Where(cp => cp.SelectedChartType != ChartTypes.Pie).ToList();
                return (shownCP.Count() == 1 && shownCP[0].SelectedChartType == ChartTypes.Radar);
            }
        }

        public Dictionary<string,DashStyle> MajorLinesStyles
        {
            get
            {
                return new Dictionary<string, DashStyle>()
                {
                   { Localize.Me("Solid"), DashStyles.Solid},
                   { Localize.Me("Dot"), DashStyles.Dot},
                   { Localize.Me("Dash Dot"), DashStyles.DashDot},
                   { Localize.Me("Dash Dot Dot"), DashStyles.DashDotDot},
                   { Localize.Me("Dash"), DashStyles.Dash},
                };
            }
        }

        public List<double> PresetsDegreesHorizontal
        {
            get { return new List<double>{-90d, -45d, 45d, 90d}; }
        }

        public DynamicPropertyBag<NewChartConfigurationProperties> Dynamic
        {
            get { return _dynamic; }
            set
            {
                _dynamic = value;
                NotifyPropertyChanged("Dynamic");
            }
        }

        public NewChartExtendedAxes()
        {
            GroupName = Localize.Me("Axes configuration");
            PropertyChanged += NewChartExtendedAxes_PropertyChanged;
            InitializeComponent();
        }

        private void NewChartExtendedAxes_OnLoaded(object sender, RoutedEventArgs e)
        {
            ManageCheckboxIsChecked();
        }

        private void NewChartExtendedAxes_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(e.PropertyName != "ReferenceObjs" || Dynamic != null)return;

            var db = new DynamicPropertyBag<NewChartConfigurationProperties>(ReferenceObjs);
            db.AddProperty("IsHorizontal", false);
            db.AddProperty("IsPrimaryXAxisVisible", false);
            db.AddProperty("PrimaryXAxisLabelFitMode", AxisLabelFitMode.None);
            db.AddProperty("PrimaryXAxisLabelInterval", 1);
            db.AddProperty("PrimaryXAxisLabelRotationAngle", 0d);
            db.AddProperty("IsPrimaryXAxisInverse", false);   
            db.AddProperty("IsPrimaryYAxisVisible", false);
            db.AddProperty("PrimaryYAxisLabelFitMode", AxisLabelFitMode.None);
            db.AddProperty("PrimaryYAxisLabelRotationAngle", 0d);
            db.AddProperty("IsPrimaryYAxisLogarithmic", false);
            db.AddProperty("IsPrimaryYAxisInverse", false);
            db.AddProperty("IsPrimaryYAxisAutorangeEnabled", false);
            db.AddProperty("PrimaryYAxisMinimum", 0d);
            db.AddProperty("PrimaryYAxisMaximum", 0d);
            db.AddProperty("PrimaryYAxisMajorStep", 0d);
            db.AddProperty("IsSecondaryYAxisVisible", false);
            db.AddProperty("SecondaryYAxisLabelFitMode", AxisLabelFitMode.None);
            db.AddProperty("SecondaryYAxisLabelRotationAngle", 0d);
            db.AddProperty("IsSecondaryYAxisLogarithmic", false);
            db.AddProperty("IsSecondaryYAxisInverse", false);
            db.AddProperty("IsSecondaryYAxisAutorangeEnabled", false);
            db.AddProperty("SecondaryYAxisMinimum", 0d);
            db.AddProperty("SecondaryYAxisMaximum", 0d);
            db.AddProperty("SecondaryYAxisMajorStep", 0d);
            db.AddProperty("StripLinesVisibility", GridLineVisibility.Y);
            db.AddProperty("MajorLinesVisibility", GridLineVisibility.Y);
            db.AddProperty("MajorXLinesRenderMode", GridLineRenderMode.All);
            db.AddProperty("MajorXLinesDashStyle", "Solid");
            db.AddProperty("MajorYLinesRenderMode", GridLineRenderMode.All);
            db.AddProperty("MajorYLinesDashStyle", "Solid");
            db.AddProperty("PrimaryYAxisLabelFormatPostfix", string.Empty, cp => GetPropertyInfo(cp, "PrimaryYAxisLabelFormatObject.Postfix"));
            db.AddProperty("PrimaryYAxisLabelFormatPrefix", string.Empty, cp => GetPropertyInfo(cp, "PrimaryYAxisLabelFormatObject.Prefix"));
            db.AddProperty("PrimaryYAxisLabelFormatDecimals", 0, cp => GetPropertyInfo(cp, "PrimaryYAxisLabelFormatObject.NumberOfDecimals"));
            db.AddProperty("PrimaryYAxisLabelFormatSeparator", true, cp => GetPropertyInfo(cp, "PrimaryYAxisLabelFormatObject.UseThousandsSeparator"));
            db.AddProperty("PrimaryYAxisLabelFormatPercentage", false, cp => GetPropertyInfo(cp, "PrimaryYAxisLabelFormatObject.IsPercent"));

            db.AddProperty("SecondaryYAxisLabelFormatPostfix", string.Empty, cp => GetPropertyInfo(cp, "SecondaryYAxisLabelFormatObject.Postfix"));
            db.AddProperty("SecondaryYAxisLabelFormatPrefix", string.Empty, cp => GetPropertyInfo(cp, "SecondaryYAxisLabelFormatObject.Prefix"));
            db.AddProperty("SecondaryYAxisLabelFormatDecimals", 0, cp => GetPropertyInfo(cp, "SecondaryYAxisLabelFormatObject.NumberOfDecimals"));
            db.AddProperty("SecondaryYAxisLabelFormatSeparator", true, cp => GetPropertyInfo(cp, "SecondaryYAxisLabelFormatObject.UseThousandsSeparator"));
            db.AddProperty("SecondaryYAxisLabelFormatPercentage", false, cp => GetPropertyInfo(cp, "SecondaryYAxisLabelFormatObject.IsPercent"));
            Dynamic = db;
            foreach(var pInfo in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                NotifyPropertyChanged(pInfo.Name);
            }
        }

        private Tuple<PropertyInfo, object> GetPropertyInfo(NewChartConfigurationProperties cp, string path)
        {
            var arPath = path.Split(new char[]{'.'});
            PropertyInfo pi = null; 
            object currentObject = cp;
            for (int i = 0; i < arPath.Length; i++)
            {
                pi = currentObject.GetType().GetProperty(arPath[i]);
                if (i != arPath.Length - 1)
                {
                    currentObject = pi.GetValue(currentObject); 
                }
            }
            return new Tuple<PropertyInfo, object>(pi, currentObject);
        }

        public override void Dispose()
        {
            base.Dispose();
            PropertyChanged -= NewChartExtendedAxes_PropertyChanged;
        }

        private void MajorLinesAndStripLines_OnCheckedChanged(object sender, RoutedEventArgs e)
        {
            CheckBox checkedObject = sender as CheckBox;
            if (checkedObject == null)
                return;
            foreach (NewChartControl refObject in ReferenceObjs.OfType<NewChartControl>())
            {
                bool isXVisible;
                bool isYVisible;
                if (checkedObject.Name == "XlineCheckBox" || checkedObject.Name == "YlineCheckBox")
                {
                    isXVisible = XlineCheckBox.IsChecked ?? false;
                    isYVisible = YlineCheckBox.IsChecked ?? false;
                    refObject.NewChartConfigurationProperties.MajorLinesVisibility = SetVisibilityFromBoolans(isXVisible, isYVisible);
                }
                else if (checkedObject.Name == "XStripesCheckBox" || checkedObject.Name == "YStripesCheckBox")
                {
                    isXVisible = XStripesCheckBox.IsChecked ?? false;
                    isYVisible = YStripesCheckBox.IsChecked ?? false;
                    refObject.NewChartConfigurationProperties.StripLinesVisibility = SetVisibilityFromBoolans(isXVisible, isYVisible);
                }
            }
        }

        private static GridLineVisibility SetVisibilityFromBoolans(bool isXVisible, bool isYVisible)
        {
            if (!isXVisible && !isYVisible)
                return GridLineVisibility.None;
            if (isXVisible && !isYVisible)
                return GridLineVisibility.X;
            if (!isXVisible && isYVisible)
                return GridLineVisibility.Y;
            if (isXVisible && isYVisible)
                return GridLineVisibility.XY;
            return GridLineVisibility.None;
        }

        private void ManageCheckboxIsChecked()
        {
            foreach (NewChartControl refObject in ReferenceObjs.OfType<NewChartControl>())
            {
                GridLineVisibility visibilityMajor = refObject.NewChartConfigurationProperties.MajorLinesVisibility;
                switch (visibilityMajor)
                {
                    case GridLineVisibility.None:
                        XlineCheckBox.IsChecked = false;
                        YlineCheckBox.IsChecked = false;
                        break;
                    case GridLineVisibility.X:
                        XlineCheckBox.IsChecked = true;
                        YlineCheckBox.IsChecked = false;
                        break;
                    case GridLineVisibility.Y:
                        XlineCheckBox.IsChecked = false;
                        YlineCheckBox.IsChecked = true;
                        break;
                    case GridLineVisibility.XY:
                        XlineCheckBox.IsChecked = true;
                        YlineCheckBox.IsChecked = true;
                        break;
                }
                GridLineVisibility visibilityStrip = refObject.NewChartConfigurationProperties.StripLinesVisibility;
                switch (visibilityStrip)
                {
                    case GridLineVisibility.None:
                        XStripesCheckBox.IsChecked = false;
                        YStripesCheckBox.IsChecked = false;
                        break;
                    case GridLineVisibility.X:
                        XStripesCheckBox.IsChecked = true;
                        YStripesCheckBox.IsChecked = false;
                        break;
                    case GridLineVisibility.Y:
                        XStripesCheckBox.IsChecked = false;
                        YStripesCheckBox.IsChecked = true;
                        break;
                    case GridLineVisibility.XY:
                        XStripesCheckBox.IsChecked = true;
                        YStripesCheckBox.IsChecked = true;
                        break;
                }
            }
        }
    }

    public class IsAngleSelectionEnabledConverter : System.Windows.Data.BaseConverter<IsAngleSelectionEnabledConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var fitMode = (AxisLabelFitMode)value;
            return fitMode == AxisLabelFitMode.Rotate;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
