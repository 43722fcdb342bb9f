/*
 * Builds Telerik RangeBarSeries instances and binds each point's low value, high value and
 * category to the property names in LowPath, HighPath and CategoryPath. The three paths are
 * dependency properties, each with a change callback that raises the internal PropertyChanged
 * event under the matching name. CreateInstanceCore reads all three paths at creation and assigns
 * only the non-empty ones. For example, a descriptor with LowPath and HighPath set but
 * CategoryPath null yields a series with custom low and high bindings and its default category
 * binding.
 */
using System;
using System.ComponentModel;
using Telerik.Windows.Controls.ChartView;
using System.Windows;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// A ChartSeriesDescriptor for using a Range series.
    /// </summary>
    public class RangeSeriesDescriptor : ChartSeriesDescriptor
    {
        #region Static members

        /// <summary>
        /// These constants are used both to register the dependency properties and to name them in
        /// PropertyChanged notifications, so the two always agree.
        /// </summary>
        internal const string LowPathPropertyName = "LowPath";
        internal const string HighPathPropertyName = "HighPath";
        internal const string CategoryPathPropertyName = "CategoryPath";

        /// <summary>
        /// All three paths default to null, meaning that no binding is assigned for that part of
        /// the point.
        /// </summary>
        public static readonly DependencyProperty LowPathProperty = DependencyProperty.Register(LowPathPropertyName, typeof(string), typeof(RangeSeriesDescriptor), new PropertyMetadata(null, OnLowPathChanged));
        public static readonly DependencyProperty HighPathProperty = DependencyProperty.Register(HighPathPropertyName, typeof(string), typeof(RangeSeriesDescriptor), new PropertyMetadata(null, OnHighPathChanged));
        public static readonly DependencyProperty CategoryPathProperty = DependencyProperty.Register(CategoryPathPropertyName, typeof(string), typeof(RangeSeriesDescriptor), new PropertyMetadata(null, OnCategoryPathChanged));

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the path to the Low property. Updates the corresponding DataPointBinding.
        /// </summary>
        public string LowPath
        {
            get
            {
                return this.GetValue(LowPathProperty) as string;
            }

            set
            {
                this.SetValue(LowPathProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the path to the High property. Updates the corresponding DataPointBinding.
        /// </summary>
        public string HighPath
        {
            get
            {
                return this.GetValue(HighPathProperty) as string;
            }

            set
            {
                this.SetValue(HighPathProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the path to the Category property. Updates the corresponding DataPointBinding.
        /// </summary>
        public string CategoryPath
        {
            get
            {
                return this.GetValue(CategoryPathProperty) as string;
            }

            set
            {
                this.SetValue(CategoryPathProperty, value);
            }
        }

        #endregion
        #region ChartSeriesDescriptor implementation

        /// <summary>
        /// Gets the type of the series.
        /// </summary>
        public override Type DefaultType
        {
            get
            {
                // Range data is drawn as bars; CreateDefaultInstance builds a series of this type,
                // and CreateInstanceCore checks for it.
                return typeof(RangeBarSeries);
            }
        }

        /// <summary>
        /// Creates a new series instance. 
        /// </summary>
        /// <returns>A data bound series.</returns>
        protected override ChartSeries CreateInstanceCore(object context)
        {
            // The as-cast gives null when the created instance is not a RangeBarSeries, and that
            // case throws instead of returning a series without range bindings.
            RangeBarSeries series = this.CreateDefaultInstance(context) as RangeBarSeries;

            if (series == null)
            {
                throw new InvalidOperationException("Expected RangeSeries series instance.");
            }

            // The low, high and category bindings are set independently, so a partly configured
            // descriptor still produces a series and binds only the paths that were given.
            var lowPath = this.LowPath;
            if (!string.IsNullOrEmpty(lowPath))
            {
                series.LowBinding = new PropertyNameDataPointBinding(lowPath);
            }
            // A null or empty HighPath leaves HighBinding as created.
            var highPath = this.HighPath;
            if (!string.IsNullOrEmpty(highPath))
            {
                series.HighBinding = new PropertyNameDataPointBinding(highPath);
            }
            // Category binding is optional, like the other two, and is skipped when CategoryPath
            // is null or empty.
            var categoryPath = this.CategoryPath;
            if (!string.IsNullOrEmpty(categoryPath))
            {
                series.CategoryBinding = new PropertyNameDataPointBinding(categoryPath);
            }
            return series;
        }

        #endregion
        #region Dependency Property Callbacks

        /// <summary>
        /// Each callback casts the target to RangeSeriesDescriptor, which is safe because the
        /// properties are registered with this class as their owner.
        /// </summary>
        private static void OnLowPathChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            ((RangeSeriesDescriptor)target).RaisePropertyChanged(RangeSeriesDescriptor.LowPathPropertyName);
        }
        private static void OnHighPathChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            ((RangeSeriesDescriptor)target).RaisePropertyChanged(RangeSeriesDescriptor.HighPathPropertyName);
        }
        private static void OnCategoryPathChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            ((RangeSeriesDescriptor)target).RaisePropertyChanged(RangeSeriesDescriptor.CategoryPathPropertyName);
        }

        #endregion
        #region Property changed notification

        /// <summary>
        /// Internal notification hook raised whenever one of the three paths changes.
        /// </summary>
        internal event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached; with no subscribers a
        /// path change has no further effect.
        /// </summary>
        internal void RaisePropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
