/*
 * Builds Telerik PieSeries instances for a chart series provider and binds each slice's value to
 * the property named by ValuePath. ValuePath is a dependency property, so it can be set or bound
 * in XAML, and each change raises the internal PropertyChanged event through OnValuePathChanged.
 * The path is read only inside CreateInstanceCore, and nothing here rebinds series that already
 * exist.
 */
using System;
using System.ComponentModel;
using Telerik.Windows.Controls.ChartView;
using System.Windows;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// A ChartSeriesDescriptor for using a Pie series.
    /// </summary>
    public class PieSeriesDescriptor : ChartSeriesDescriptor
    {
        #region Static members

        internal const string ValuePathPropertyName = "ValuePath";

        /// <summary>
        /// The default is null, which leaves the series' ValueBinding as created.
        /// </summary>
        public static readonly DependencyProperty ValuePathProperty = DependencyProperty.Register(ValuePathPropertyName, typeof(string), typeof(PieSeriesDescriptor), new PropertyMetadata(null, OnValuePathChanged));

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

        #endregion
        #region ChartSeriesDescriptor implementation

        /// <summary>
        /// Gets the type of the series.
        /// </summary>
        public override Type DefaultType
        {
            get
            {
                return typeof(PieSeries);
            }
        }

        /// <summary>
        /// Creates a new series instance. 
        /// </summary>
        /// <returns>A data bound series.</returns>
        protected override ChartSeries CreateInstanceCore(object context)
        {
            // The as-cast gives null when the default instance is not a PieSeries; that case
            // throws instead of returning an unbound series of the wrong kind.
            PieSeries series = this.CreateDefaultInstance(context) as PieSeries;

            if (series == null)
            {
                throw new InvalidOperationException("Expected PieSeries series instance.");
            }

            var valuePath = this.ValuePath;
            // Both null and empty strings skip the binding, so the series keeps whatever
            // ValueBinding it was created with.
            if (!string.IsNullOrEmpty(valuePath))
            {
                series.ValueBinding = new PropertyNameDataPointBinding(valuePath);
            }

            return series;
        }

        #endregion
        #region Dependency Property Callbacks

        /// <summary>
        /// Turns dependency-property changes into the internal PropertyChanged event, named by the
        /// property-name constant.
        /// </summary>
        private static void OnValuePathChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            ((PieSeriesDescriptor)target).RaisePropertyChanged(PieSeriesDescriptor.ValuePathPropertyName);
        }

        #endregion
        #region Property changed notification

        internal event PropertyChangedEventHandler PropertyChanged;

        internal void RaisePropertyChanged(string propertyName)
        {
            // The delegate is copied to a local before the null check, so a handler removed
            // between the check and the call cannot cause a null invocation.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
