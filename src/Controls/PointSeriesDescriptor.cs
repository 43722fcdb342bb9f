/*
 * Builds Telerik PointSeries instances and binds their values and categories to the property names
 * given by ValuePath and CategoryPath. The class has no access modifier, so it is internal to its
 * assembly. Both paths are dependency properties, and changing either one raises the internal
 * PropertyChanged event with that property's name through its own static callback.
 * CreateInstanceCore reads the two paths once, when it creates a series, so each series gets the
 * bindings current at that moment. A null or empty path leaves the matching binding as created.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Telerik.Windows.Controls.ChartView;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// A ChartSeriesDescriptor for using a Point series.
    /// </summary>
    class PointSeriesDescriptor : ChartSeriesDescriptor
    {
        #region Static members

        /// <summary>
        /// These names serve both as the registered dependency-property names and as the names sent
        /// in PropertyChanged notifications.
        /// </summary>
        internal const string ValuePathPropertyName = "ValuePath";
        internal const string CategoryPathPropertyName = "CategoryPath";

        /// <summary>
        /// Registered with a null default, so a descriptor whose ValuePath is never set assigns no
        /// ValueBinding.
        /// </summary>
        public static readonly DependencyProperty ValuePathProperty = DependencyProperty.Register(ValuePathPropertyName, typeof(string), typeof(PointSeriesDescriptor), new PropertyMetadata(null, OnValuePathChanged));
        /// <summary>
        /// Also defaults to null; an unset CategoryPath leaves the series' CategoryBinding as
        /// created.
        /// </summary>
        public static readonly DependencyProperty CategoryPathProperty = DependencyProperty.Register(CategoryPathPropertyName, typeof(string), typeof(PointSeriesDescriptor), new PropertyMetadata(null, OnCategoryPathChanged));

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the path to the Value property. Updates the corresponding DataPointBinding.
        /// </summary>
        public string ValuePath
        {
            get
            {
                return this.GetValue(ValuePathProperty) as string;
            }

            set
            {
                this.SetValue(ValuePathProperty, value);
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
                return typeof(PointSeries);
            }
        }

        /// <summary>
        /// Creates a new series instance. 
        /// </summary>
        /// <returns>A data bound series.</returns>
        protected override ChartSeries CreateInstanceCore(object context)
        {
            // The as-cast returns null for any instance that is not a PointSeries, and throwing
            // here keeps a wrongly typed series from reaching the chart.
            PointSeries series = this.CreateDefaultInstance(context) as PointSeries;

            if (series == null)
            {
                throw new InvalidOperationException("Expected PointSeries series instance.");
            }

            // Value and category are bound separately. For example, with only ValuePath set, the
            // series gets a value binding and keeps its default category binding.
            var valuePath = this.ValuePath;
            if (!string.IsNullOrEmpty(valuePath))
            {
                series.ValueBinding = new PropertyNameDataPointBinding(valuePath);
            }
            // Same rule as the value path: only a non-empty CategoryPath replaces the
            // CategoryBinding.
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
        /// Each dependency property has its own callback so that PropertyChanged carries the name
        /// of the property that actually changed.
        /// </summary>
        private static void OnValuePathChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            ((PointSeriesDescriptor)target).RaisePropertyChanged(PointSeriesDescriptor.ValuePathPropertyName);
        }
        private static void OnCategoryPathChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            ((PointSeriesDescriptor)target).RaisePropertyChanged(PointSeriesDescriptor.CategoryPathPropertyName);
        }

        #endregion
        #region Property changed notification

        /// <summary>
        /// The event is internal, so only code in this assembly can subscribe to the path-change
        /// notifications.
        /// </summary>
        internal event PropertyChangedEventHandler PropertyChanged;

        internal void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate to a local keeps a concurrent unsubscribe from leaving a null
            // reference between the check and the call.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
