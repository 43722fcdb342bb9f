/*
 * Lets the user move chart series between the primary and secondary Y axes, by dragging onto the
 * secondary list or by clicking a remove button. Two lazily built SeriesCollections hold copies of
 * the chart's series, split by axis. Both are dropped whenever ReferenceObjs changes, and change
 * notifications make bindings read them again. Each move edits the copies, writes the new axis
 * name back to the chart series with the same Name through AssignAxisY, and refreshes both list
 * views. Only a single ChartControl reference is handled; in any other case the collections come
 * back null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.ComponentModel;
using Microsoft.Win32;
using BoardServerInterface;
using System.ServiceModel;
using BoardSharedStructures;
using BoardSharedStructures.BoardBaseClasses;
using Infragistics.Windows.Chart;
using BoardToolbox.Controls;
using BoardClientLibrary;

namespace BoardToolbox
{
    /// <summary>
    /// Interaction logic for ChartExtendedAxesAssignment.xaml
    /// </summary>
    public partial class ChartExtendedAxesAssignment : BoardUtilities.BoardWindowsConfigurationControl
    {
        #region Constructor & Properties

        /// <summary>
        /// Cached copies, built on first read of the matching property and reset to null when
        /// ReferenceObjs changes.
        /// </summary>
        private SeriesCollection m_ChartSeriesPrimaryAxisY;
        private SeriesCollection m_ChartSeriesSecondaryAxisY;

        public ChartControl CurrentChart
        {
            get
            {
                // Null unless there is exactly one reference object and it is a ChartControl.
                if (ReferenceObjs.Count != 1 || !(ReferenceObjs[0] is ChartControl))
                {
                    return null;
                }

                return ReferenceObjs[0] as ChartControl;

            }
        }

        public bool IsContentEnabled
        {
            get
            {
                // Always true; it is still announced on a ReferenceObjs change so bindings read it
                // again.
                return true;
            }
        }

        public SeriesCollection ChartSeriesPrimaryAxisY
        {
            get
            {
                // A null result from GenerateCollection leaves the field null, so the next read
                // tries again.
                if (m_ChartSeriesPrimaryAxisY == null)
                {
                    m_ChartSeriesPrimaryAxisY = GenerateCollection("PrimaryAxisY");
                }

                return m_ChartSeriesPrimaryAxisY;
            }
        }

        public SeriesCollection ChartSeriesSecondaryAxisY
        {
            get
            {
                if (m_ChartSeriesSecondaryAxisY == null)
                {
                    m_ChartSeriesSecondaryAxisY = GenerateCollection("SecondaryAxisY");
                }

                return m_ChartSeriesSecondaryAxisY;
            }
        }

        /// <summary>
        /// Builds new Series objects that carry only AxisY, Name and Label, so edits to them do not
        /// reach the chart until AssignAxisY writes them back by Name.
        /// </summary>
        private SeriesCollection GenerateCollection(string axisName)
        {
            // Only one is supported
            
            if (ReferenceObjs.Count != 1)
            {
                return null;
            }

            if (!(ReferenceObjs[0] is ChartControl))
            {
                return null;
            }

            // Copy all series <axisName> to new collection

            SeriesCollection seriesCollection = new SeriesCollection();
            
            foreach (Series s in CurrentChart.ChartElement.Series)
            {
                // An empty AxisY counts as primary. Series with AxisY "", "PrimaryAxisY" and
                // "SecondaryAxisY" split two to one; any other AxisY value lands in neither list.
                if ((axisName == "PrimaryAxisY" && (s.AxisY == axisName || s.AxisY == String.Empty)) ||
                    (axisName == "SecondaryAxisY" && s.AxisY == axisName))
                {
                    Series newS = new Series();
                    newS.AxisY = s.AxisY;
                    newS.Name = s.Name;
                    newS.Label = s.Label;
                    seriesCollection.Add(newS);
                }
            }

            return seriesCollection;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ChartExtendedAxesAssignment()
        {
            GroupName = BoardUtilities.Globalization.Localize.Me("Axes Assignment");

            PropertyChanged += new PropertyChangedEventHandler(ChartExtendedAxesAssignment_PropertyChanged);

            InitializeComponent();
        }

        void ChartExtendedAxesAssignment_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Drops both caches when the referenced objects change, so the next read rebuilds them
            // from the new chart.
            if (e.PropertyName == "ReferenceObjs")
            {
                m_ChartSeriesPrimaryAxisY = null;
                m_ChartSeriesSecondaryAxisY = null;
                NotifyPropertyChanged("ChartSeriesPrimaryAxisY");
                NotifyPropertyChanged("ChartSeriesSecondaryAxisY");
                NotifyPropertyChanged("IsContentEnabled");
            }
        }
        #endregion

        #region XAML Event Handlers

        private void ListViewItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A drag starts only from a press on the item's ContentPresenter; presses elsewhere in
            // the item are ignored.
            if (!(e.Source is ContentPresenter))
            {
                return;
            }

            ((ListViewItem)sender).IsSelected = true;

            // The presenter's content is one of the copied Series; it becomes the drag data read
            // back in the drop handler.
            Series s = (Series)((ContentPresenter)e.Source).Content;
            DependencyObject DragSource = ((ContentPresenter)e.Source).Parent;

            DragDrop.DoDragDrop(DragSource, s, DragDropEffects.Move);            

        }

        private void ListViewAxisEntities_Drop(object sender, DragEventArgs e)
        {
            // Only drops on the secondary list are handled; series go back to the primary list
            // through the remove button.
            if (sender == LvSecondaryAxis)
            {
                Series s = (Series)e.Data.GetData(typeof(Series));

                s.AxisY = "SecondaryAxisY";

                // The series leaves the primary copy only if it is not already in the secondary
                // copy.
                if (m_ChartSeriesPrimaryAxisY.Contains(s) && !m_ChartSeriesSecondaryAxisY.Contains(s))
                {
                    m_ChartSeriesPrimaryAxisY.Remove(s);
                }

                m_ChartSeriesSecondaryAxisY.Add(s);

                // Pushes the axis to every chart series with this Name and to the SeriesAxisY
                // entry under that Name.
                AssignAxisY("SecondaryAxisY", s.Name);

                // Both lists are redrawn so they show the new membership and AxisY values.
                LvPrimaryAxis.Items.Refresh();
                LvSecondaryAxis.Items.Refresh();

                e.Handled = true;

            }

        }

        private void RemoveSerie_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            if (ReferenceObjs.Count != 1)
            {
                return;
            }

            if (!(ReferenceObjs[0] is ChartControl))
            {
                return;
            }

            // Walks backwards so that removing the item at i-1 does not shift entries still to be
            // visited.
            for (int i = m_ChartSeriesSecondaryAxisY.Count; i > 0; i--)
            {
                Series s1 = m_ChartSeriesSecondaryAxisY[i - 1];
                // Matches the button's Tag against Label, while AssignAxisY matches chart series
                // by Name. Every secondary series with that label is moved.
                if (s1.Label.Equals((string)((DeleteButton)sender).Tag))
                {
                    s1.AxisY = "PrimaryAxisY";
                    if (!m_ChartSeriesPrimaryAxisY.Contains(s1) && m_ChartSeriesSecondaryAxisY.Contains(s1))
                    {
                        m_ChartSeriesPrimaryAxisY.Add(s1);
                        m_ChartSeriesSecondaryAxisY.Remove(s1);
                        AssignAxisY("PrimaryAxisY", s1.Name);
                    }
                }
            }

            LvPrimaryAxis.Items.Refresh();
            LvSecondaryAxis.Items.Refresh();

        }
        #endregion

        #region Utility Methods

        private void AssignAxisY(string newAxisName, string AxisLabel)
        {
            // AxisLabel holds a series Name. Every chart series with that Name gets the new axis,
            // and SeriesAxisY is written under the same key.
            foreach (Series s1 in CurrentChart.ChartElement.Series)
            {
                if (s1.Name.Equals(AxisLabel))
                {
                    s1.AxisY = newAxisName;
                    CurrentChart.ChartConfigurationProperties.SeriesAxisY[AxisLabel] = newAxisName;
                }
            }
        }

        #endregion
    }
}
