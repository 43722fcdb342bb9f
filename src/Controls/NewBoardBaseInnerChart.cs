/*
 * Defines the abstract base for the inner chart views that a NewChartControl hosts, giving each
 * one a shared set of bindable settings and the wiring to forward point selections to that parent.
 * Assigning ParentChart registers the view with the parent and then attaches a lazily built,
 * multiple-selection ChartSelectionBehavior to the concrete Telerik chart exposed by
 * SpecificChart. Changes to Grouping and Alerts are routed to overridable handlers only when the
 * new value is non-null. Subclasses supply the concrete chart and its series, and most other hooks
 * default to doing nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BoardClientLibrary;
using Telerik.Charting;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;
using Brushes = System.Windows.Media.Brushes;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Subclasses must provide SpecificChart, Series and ManageGrouping; pie charts may rely on the
    /// default redraw methods, but other chart types must override them.
    /// </summary>
    public abstract class NewBoardBaseInnerChart : UserControl, INotifyPropertyChanged, IDisposable
    {
        #region Properties + Events + Delegates

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null check skips raising the event when no listener is subscribed.
        /// </summary>
        protected void NotifyPropertyChanged(String name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Created on first use by SelectionBehavior and then reused, so NewParent and the attach
        /// and detach methods all work on the same instance.
        /// </summary>
        private ChartSelectionBehavior _selectionBehavior;

        /// <summary>
        /// This contains the Grouping information for the Child Charts (SecondaryCharts)
        /// Item1 = Group Name
        /// Item2 = Low Data point to start the Group
        /// Item3 = High Data Point to end the Group
        /// </summary>
        public static DependencyProperty GroupingProperty = DependencyProperty.Register("Grouping",
            typeof(List<Tuple<string, BoardCategoricalDataPoint, BoardCategoricalDataPoint>>), typeof(NewBoardBaseInnerChart), new PropertyMetadata(null, GroupingChanged));
        public List<Tuple<string, BoardCategoricalDataPoint, BoardCategoricalDataPoint>> Grouping
        {
            get { return (List<Tuple<string, BoardCategoricalDataPoint, BoardCategoricalDataPoint>>)GetValue(GroupingProperty); }
            set { SetValue(GroupingProperty, value); }
        }

        /// <summary>
        /// Contains the alert data for each chart
        /// Item1 = Brush
        /// Item2 = YLow
        /// Item3 = YHigh
        /// </summary>
        public static DependencyProperty AlertsProperty = DependencyProperty.Register("Alerts",
            typeof(List<Tuple<Brush, double, double>>), typeof(NewBoardBaseInnerChart), new PropertyMetadata(null, AlertsChanged));
        public List<Tuple<Brush, double, double>> Alerts
        {
            get { return (List<Tuple<Brush, double, double>>)GetValue(AlertsProperty); }
            set { SetValue(AlertsProperty, value); }
        }

        /// <summary>
        /// A dependency property callback runs only when the stored reference changes, so adding to
        /// or editing the existing list does not call ManageAlerts. Setting Alerts back to null
        /// also skips it.
        /// </summary>
        private static void AlertsChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var me = dependencyObject as NewBoardBaseInnerChart;
            if (me == null) return;
            if (me.Alerts != null)
            {
                me.ManageAlerts();
            }
        }

        /// <summary>
        /// Called from GroupingChanged each time a new non-null Grouping list is assigned.
        /// </summary>
        public abstract void ManageGrouping();

        /// <summary>
        /// Follows the same rule as AlertsChanged: only a newly assigned non-null list triggers
        /// ManageGrouping.
        /// </summary>
        private static void GroupingChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var me = dependencyObject as NewBoardBaseInnerChart;
            if (me == null) return;
            if (me.Grouping != null)
            {
                me.ManageGrouping();
            }
        }

        /// <summary>
        /// This is the Telerik chart that receives the selection behavior and whose SeriesProvider
        /// Dispose clears.
        /// </summary>
        public abstract RadChartBase SpecificChart { get; }
        public static DependencyProperty ParentChartProperty = DependencyProperty.Register("ParentChart",
            typeof(NewChartControl), typeof(NewBoardBaseInnerChart), new PropertyMetadata(null, ParentChanged));
        /// <summary>
        /// The view first registers itself with the new parent and then wires selection. Setting
        /// ParentChart to null does neither.
        /// </summary>
        private static void ParentChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var me = dependencyObject as NewBoardBaseInnerChart;
            if (me != null && me.ParentChart != null)
            {
                me.ParentChart.SetNewInnerChart(me);
                me.NewParent();
            }
        }

        public NewChartControl ParentChart
        {
            get { return (NewChartControl)GetValue(ParentChartProperty); }
            set { SetValue(ParentChartProperty, value); }
        }

        /// <summary>
        /// Series is the list that ResetCustomTemplates passes on to rebuild label definitions.
        /// </summary>
        public abstract List<ChartSeries> Series { get; }

        public ChartSelectionBehavior SelectionBehavior
        {
            get
            {
                // Don't always set the selection mode since we might want to write to observable collections from different threads
                if (_selectionBehavior != null) return _selectionBehavior;

                // Multiple mode lets several data points be selected at once before the parent is
                // notified.
                _selectionBehavior = new ChartSelectionBehavior { DataPointSelectionMode = ChartSelectionMode.Multiple };
                return _selectionBehavior;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Hook run by NewParent after the behavior is on the chart and before the parent handler
        /// is subscribed again.
        /// </summary>
        public virtual void NewParentCreated(){}

        public void NewParent()
        {
            // Removing the handler first keeps repeated parent assignments from subscribing it
            // twice, and it also keeps the parent handler off while NewParentCreated runs.
            SelectionBehavior.SelectionChanged -= ParentChart.ChartSelectionBehavior_OnSelectionChanged;
            // The Contains check stops the same behavior from being added again when the parent is
            // reassigned.
            if (!SpecificChart.Behaviors.Contains(SelectionBehavior))
            {
                SpecificChart.Behaviors.Add(SelectionBehavior);
            }
            NewParentCreated();
            SelectionBehavior.SelectionChanged += ParentChart.ChartSelectionBehavior_OnSelectionChanged;
        }

        public virtual void ManageAlerts()
        {}

        public virtual void UpdatePrimaryYAxis(){}

        public virtual void UpdateSecondaryYAxis(){}

        /// <summary>
        /// The default returns an empty list. Subclasses that track visible points override it.
        /// </summary>
        public virtual IEnumerable<DataPoint> GetVisibleDataPoints()
        {
            return new List<DataPoint>();
        }

        /// <summary>
        /// Does not redraw the chart and flicker, just the highlighted datapoints, etc
        /// </summary>
        public virtual void SoftForceRedraw()
        {
            // Pie charts are exempt, and every other chart type that does not override this method
            // throws.
            if (SpecificChart is RadPieChart) return;
            throw new Exception("Override the SoftForceRedraw method in " + SpecificChart.GetType());
        }


        /// <summary>
        /// Forces the chart to re-render from scratch
        /// </summary>
        public virtual void HardForceRedraw()
        {
            if (SpecificChart is RadPieChart) return;
            throw new Exception("Override the HardForceRedraw method in " + SpecificChart.GetType());
        }

        /// <summary>
        /// Resolves the configuration by reflection, reading a property of that name from the
        /// parent's DataContext. The result is null when there is no parent, or when the value is
        /// not a NewChartConfigurationProperties.
        /// </summary>
        public NewChartConfigurationProperties NewChartConfigurationProperties
        {
            get
            {
                if (ParentChart != null)
                {
                    return ParentChart.DataContext.GetType().GetProperty("NewChartConfigurationProperties").
                        GetValue(ParentChart.DataContext, null) as NewChartConfigurationProperties;
                }

                return null;
            }
        }

        /// <summary>
        /// Clears every series' label definitions and rebuilds each one from its
        /// CustomLabelDefinition attached template.
        /// </summary>
        public virtual void ResetCustomTemplates()
        {
            NewChartCustomAttachedProperties.ResetCustomLabelDefinition(Series);
        }

        /// <summary>
        /// Detaching the series provider means the chart no longer builds series from its source.
        /// </summary>
        public virtual void Dispose()
        {
            SpecificChart.SeriesProvider = null;
        }

        /// <summary>
        /// Pairs with AttachSelectionChangedEvent. Each call to the attach method adds another
        /// subscription, so the two should be balanced.
        /// </summary>
        public virtual void DetachSelectionChangedEvent()
        {
            SelectionBehavior.SelectionChanged -= ParentChart.ChartSelectionBehavior_OnSelectionChanged;
        }

        public virtual void AttachSelectionChangedEvent()
        {
            SelectionBehavior.SelectionChanged += ParentChart.ChartSelectionBehavior_OnSelectionChanged;
        }
        #endregion
    }
}
