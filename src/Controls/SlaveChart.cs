/*
 * A Telerik RadChart that follows a master data view. The constructor sets up axes, title, theme,
 * size and a 500 ms series animation, and the chart then highlights one data item at a time.
 * Clicking a chart item highlights it through UpdatePoints and passes the item's DataItem to
 * MasterDataview.SelectCell. Callers can also call UpdatePoints directly, or call SetUpdateOnLoad
 * so the highlight is applied when the chart first loads. CreateItemStyle restyles item labels,
 * and Clean detaches the click handler.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BoardSharedStructures;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Charting;

namespace BoardToolbox.Controls
{
    public class SlaveChart : RadChart
    {
        /// <summary>
        /// Set by SetUpdateOnLoad and consumed once in Chart_Loaded, which clears the flag and
        /// replays mLastBoardDataViewValue.
        /// </summary>
        bool mUpdatePointsOnLoad = false;
        object mLastBoardDataViewValue = null;

        public IMasterDataviewCellSelector MasterDataview { get; set; }

        public SlaveChart() : base()
        {
            this.DefaultView.ChartArea.AxisX = new AxisX()
            {
                MajorGridLinesVisibility = Visibility.Visible,
                MajorTicksVisibility = Visibility.Visible,
                AxisLabelsVisibility = Visibility.Collapsed
            };
            this.DefaultView.ChartArea.AxisY = new AxisY()
            {
                MajorGridLinesVisibility = Visibility.Visible,
                MajorTicksVisibility = Visibility.Visible,
                AxisLabelsVisibility = Visibility.Visible
            };
            this.DefaultView.ChartTitle = new ChartTitle()
            {
                Background = new SolidColorBrush(Colors.Transparent),
                Foreground = new SolidColorBrush(Colors.Black),
                BorderThickness = new Thickness(0),
                OuterBorderThickness = new Thickness(0)
            };

            //set theme
            StyleManager.SetTheme(this, new TransparentTheme());

            //set design properties
            this.Margin = new Thickness(10, 5, 5, 10);
            // NaN is WPF's Auto, so the chart takes its size from layout rather than a fixed
            // value.
            this.Width = double.NaN;
            this.Height = double.NaN;
            this.BorderThickness = new Thickness(0);
            this.Background = new SolidColorBrush(Colors.White);

            this.DefaultView.ChartArea.SmartLabelsEnabled = true;
            this.DefaultView.ChartArea.ItemClick += ChartArea_ItemClick;

            // Every chart item is styled through CreateItemStyle, which only changes labels.
            this.CreateItemStyleDelegate = CreateItemStyle;
            this.Loaded += Chart_Loaded;

            this.AnimationSettings = new AnimationSettings() { TotalSeriesAnimationDuration = new System.TimeSpan(0, 0, 0, 0, 500)};
        }

        private void Chart_Loaded(object sender, RoutedEventArgs e)
        {
            RadChart c = sender as RadChart;

            // Unsubscribes itself, so this body runs for the first Loaded event only.
            c.Loaded -= Chart_Loaded;

            foreach (DataSeries ds in c.DefaultView.ChartArea.DataSeries)
            {
                foreach (DataPoint dp in ds)
                {
                    // Every point starts with a one-space label, the same neutral state
                    // UpdatePoints restores for points that are not highlighted.
                    dp.Label = " ";
                }
            }

            if (mUpdatePointsOnLoad)
            {
                mUpdatePointsOnLoad = false;
                UpdatePoints(mLastBoardDataViewValue);
            }
        }

        /// <summary>
        /// Meant for before the chart is loaded: the value is remembered and highlighted by
        /// Chart_Loaded.
        /// </summary>
        public void SetUpdateOnLoad(object lastDataValue)
        {
            mUpdatePointsOnLoad = true;
            mLastBoardDataViewValue = lastDataValue;
        }

        private void ChartArea_ItemClick(object sender, ChartItemClickEventArgs e)
        {
            object dataValue = e.DataPoint.DataItem;

            // The chart is updated before the master is told, so the highlight shows even when
            // MasterDataview is null.
            UpdatePoints(dataValue);

            if (MasterDataview != null)
            {
                MasterDataview.SelectCell(dataValue);
            }
        }

        public void UpdatePoints(object dataValue)
        {

            //clean all points from previous selections
            List<PointMark> marks = this.DefaultView.ChartArea.ChildrenOfType<PointMark>().ToList();
            foreach (PointMark m in marks)
            {
                m.Fill = new SolidColorBrush(Colors.White);
                m.Shape = MarkerShape.Circle;
            }

            // Matching uses == on object, which is reference equality, so a boxed or copied value
            // with equal content does not match. SingleOrDefault throws if two marks carry the
            // same DataItem, and yields null when the point has no drawn mark.
            PointMark dataPointToSelect = marks.SingleOrDefault(x => (x.DataContext as DataPoint).DataItem == dataValue);
            if (dataPointToSelect != null)
            {
                //we found the datapoint in the axis - so just select it by drawing it differently
                dataPointToSelect.Fill = new SolidColorBrush(Colors.Black);
                dataPointToSelect.Shape = MarkerShape.Diamond;

                //clear the label and selection left by a previous point that was not drawn
                foreach (DataSeries ds in this.DefaultView.ChartArea.DataSeries)
                {
                    foreach (DataPoint dp in ds)
                    {
                        dp.Label = " ";
                        // Every point is unselected here, which also clears a selection left by
                        // the branch below on an earlier call.
                        this.DefaultView.ChartArea.UnselectItem(dp);
                    }
                }
            }
            else
            {
                //we did not find the datapoint in the axis, so we will still see that it has the label "p" but it will not be drawn, so we will select it instead.
                foreach (DataSeries ds in this.DefaultView.ChartArea.DataSeries)
                {
                    foreach (DataPoint dp in ds)
                    {
                        // Every point whose DataItem is the same object gets the "p" label and is
                        // selected; all others return to the neutral label.
                        if (dp.DataItem == dataValue)
                        {
                            dp.Label = "p";
                            this.DefaultView.ChartArea.SelectItem(dp);
                        }
                        else
                        {
                            dp.Label = " ";
                            this.DefaultView.ChartArea.UnselectItem(dp);
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// Returns a derived style only for SeriesItemLabel controls, with a white foreground and
        /// the Wingdings 3 font. Every other control keeps baseStyle unchanged.
        /// </summary>
        Style CreateItemStyle(Control control, Style baseStyle, DataPoint dataPoint, DataSeries dataSeries)
        {
            if (dataPoint == null)
                return baseStyle;//will not happen, but just in case
            
            //The Auto/Pre/Post Alpha values are drawn based on the PointMarker.DataPointStyle 
            if (control is SeriesItemLabel)
            {
                // A new Style is built on top of baseStyle rather than changing it, since WPF
                // seals a style once it is in use.
                Style style = new Style(baseStyle.TargetType);
                style.BasedOn = baseStyle;//apply the original style so we don't need to reassign all the attributes
                Brush whiteBrush = new SolidColorBrush(Colors.White);
                style.Setters.Add(new Setter(Control.ForegroundProperty, whiteBrush));
                FontFamily font = new FontFamily("Wingdings 3");
                style.Setters.Add(new Setter(Control.FontFamilyProperty, font));
                style.Setters.Add(new Setter(Control.ForegroundProperty, whiteBrush));

                return style;
            }


            return baseStyle;
        }

        /// <summary>
        /// Only detaches ItemClick. The Loaded handler removes itself, and CreateItemStyleDelegate
        /// stays set.
        /// </summary>
        public void Clean()
        {
            this.DefaultView.ChartArea.ItemClick -= ChartArea_ItemClick;
        }
    }
}
