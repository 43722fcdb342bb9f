// Stand-in for Telerik UI for WPF: the time bar. It holds its period, visible period, intervals
// and selection (kept inside the period); no time scale is drawn.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.TimeBar;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Selects a range of dates within a period; its content (a sparkline) is shown under the
    /// time scale.
    /// </summary>
    public class RadTimeBar : ContentControl
    {
        /// <summary>
        /// The first date of the whole period.
        /// </summary>
        public static readonly DependencyProperty PeriodStartProperty = DependencyProperty.Register(
            "PeriodStart", typeof(DateTime), typeof(RadTimeBar), new PropertyMetadata(DateTime.MinValue, OnPeriodChanged));

        /// <summary>
        /// The last date of the whole period.
        /// </summary>
        public static readonly DependencyProperty PeriodEndProperty = DependencyProperty.Register(
            "PeriodEnd", typeof(DateTime), typeof(RadTimeBar), new PropertyMetadata(DateTime.MaxValue, OnPeriodChanged));

        /// <summary>
        /// The first date in view.
        /// </summary>
        public static readonly DependencyProperty VisiblePeriodStartProperty = DependencyProperty.Register(
            "VisiblePeriodStart", typeof(DateTime), typeof(RadTimeBar), new PropertyMetadata(DateTime.MinValue));

        /// <summary>
        /// The last date in view.
        /// </summary>
        public static readonly DependencyProperty VisiblePeriodEndProperty = DependencyProperty.Register(
            "VisiblePeriodEnd", typeof(DateTime), typeof(RadTimeBar), new PropertyMetadata(DateTime.MaxValue));

        /// <summary>
        /// The selected dates; binds two-way by default and is kept inside the period.
        /// </summary>
        public static readonly DependencyProperty SelectionProperty = DependencyProperty.Register(
            "Selection", typeof(SelectionRange<DateTime>), typeof(RadTimeBar),
            new FrameworkPropertyMetadata(default(SelectionRange<DateTime>), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null, CoerceSelection));

        /// <summary>
        /// The shortest span the view can be zoomed to.
        /// </summary>
        public static readonly DependencyProperty MinZoomRangeProperty = DependencyProperty.Register(
            "MinZoomRange", typeof(TimeSpan), typeof(RadTimeBar), new PropertyMetadata(TimeSpan.Zero));

        /// <summary>
        /// The shortest span that can be selected.
        /// </summary>
        public static readonly DependencyProperty MinSelectionRangeProperty = DependencyProperty.Register(
            "MinSelectionRange", typeof(TimeSpan), typeof(RadTimeBar), new PropertyMetadata(TimeSpan.Zero));

        private readonly Collection<IntervalBase> _intervals = new Collection<IntervalBase>();

        /// <summary>
        /// The intervals the time scale is divided into, from the coarsest to the finest.
        /// </summary>
        public Collection<IntervalBase> Intervals
        {
            get { return _intervals; }
        }

        /// <summary>
        /// Gets or sets the first date of the whole period.
        /// </summary>
        public DateTime PeriodStart
        {
            get { return (DateTime)GetValue(PeriodStartProperty); }
            set { SetValue(PeriodStartProperty, value); }
        }

        /// <summary>
        /// Gets or sets the last date of the whole period.
        /// </summary>
        public DateTime PeriodEnd
        {
            get { return (DateTime)GetValue(PeriodEndProperty); }
            set { SetValue(PeriodEndProperty, value); }
        }

        /// <summary>
        /// Gets or sets the first date in view.
        /// </summary>
        public DateTime VisiblePeriodStart
        {
            get { return (DateTime)GetValue(VisiblePeriodStartProperty); }
            set { SetValue(VisiblePeriodStartProperty, value); }
        }

        /// <summary>
        /// Gets or sets the last date in view.
        /// </summary>
        public DateTime VisiblePeriodEnd
        {
            get { return (DateTime)GetValue(VisiblePeriodEndProperty); }
            set { SetValue(VisiblePeriodEndProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected dates.
        /// </summary>
        public SelectionRange<DateTime> Selection
        {
            get { return (SelectionRange<DateTime>)GetValue(SelectionProperty); }
            set { SetValue(SelectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the shortest span the view can be zoomed to.
        /// </summary>
        public TimeSpan MinZoomRange
        {
            get { return (TimeSpan)GetValue(MinZoomRangeProperty); }
            set { SetValue(MinZoomRangeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the shortest span that can be selected.
        /// </summary>
        public TimeSpan MinSelectionRange
        {
            get { return (TimeSpan)GetValue(MinSelectionRangeProperty); }
            set { SetValue(MinSelectionRangeProperty, value); }
        }

        private static void OnPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(SelectionProperty);
        }

        /// <summary>
        /// Keeps the selection inside the period, once the period is a real one.
        /// </summary>
        private static object CoerceSelection(DependencyObject d, object value)
        {
            var timeBar = (RadTimeBar)d;
            var selection = (SelectionRange<DateTime>)value;
            if (timeBar.PeriodEnd <= timeBar.PeriodStart || selection.End < selection.Start)
            {
                return selection;
            }

            var start = selection.Start < timeBar.PeriodStart ? timeBar.PeriodStart : selection.Start;
            var end = selection.End > timeBar.PeriodEnd ? timeBar.PeriodEnd : selection.End;
            if (end < start)
            {
                // A selection wholly outside the period shrinks to the period's nearer end.
                end = start = selection.Start > timeBar.PeriodEnd ? timeBar.PeriodEnd : timeBar.PeriodStart;
            }

            return new SelectionRange<DateTime>(start, end);
        }
    }
}
