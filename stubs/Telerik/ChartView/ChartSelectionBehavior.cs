// Stand-in for Telerik UI for WPF (ChartView): the chart behaviours and the selection behaviour,
// which reports each change of a point's selection.
using System;
using System.Collections.Generic;
using Telerik.Charting;

namespace Telerik.Windows.Controls.ChartView
{
    /// <summary>
    /// Something a chart does in answer to the user.
    /// </summary>
    public abstract class ChartBehavior
    {
    }

    /// <summary>
    /// Lets data points be selected, and reports every change of a point's selection.
    /// </summary>
    public class ChartSelectionBehavior : ChartBehavior
    {
        /// <summary>
        /// Initially any number of points can be selected.
        /// </summary>
        public ChartSelectionBehavior()
        {
            DataPointSelectionMode = ChartSelectionMode.Multiple;
        }

        /// <summary>
        /// Raised when a point of the chart is selected or unselected.
        /// </summary>
        public event EventHandler<ChartSelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Gets or sets how many points can be selected; with None, selection changes are not
        /// reported.
        /// </summary>
        public ChartSelectionMode DataPointSelectionMode { get; set; }

        /// <summary>
        /// Reports that the point was selected or unselected.
        /// </summary>
        internal void OnDataPointSelectionChanged(DataPoint point)
        {
            var handler = SelectionChanged;
            if (DataPointSelectionMode == ChartSelectionMode.None || handler == null)
            {
                return;
            }

            var changed = new List<DataPoint> { point };
            var none = new List<DataPoint>();
            handler(this, point.IsSelected
                ? new ChartSelectionChangedEventArgs(changed, none)
                : new ChartSelectionChangedEventArgs(none, changed));
        }
    }

    /// <summary>
    /// The points selected and unselected by one change.
    /// </summary>
    public class ChartSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments of a change.
        /// </summary>
        public ChartSelectionChangedEventArgs(IList<DataPoint> addedPoints, IList<DataPoint> removedPoints)
        {
            AddedPoints = addedPoints;
            RemovedPoints = removedPoints;
        }

        /// <summary>
        /// The points that became selected.
        /// </summary>
        public IList<DataPoint> AddedPoints { get; private set; }

        /// <summary>
        /// The points that became unselected.
        /// </summary>
        public IList<DataPoint> RemovedPoints { get; private set; }
    }
}
