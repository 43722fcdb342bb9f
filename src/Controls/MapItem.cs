/*
 * A view model for one map point: its location, tooltip, bubble size, color and opacity. SetGroup
 * drives opacity from a selected group name, so points in the chosen group stand out. Only Color
 * and PointOpacity raise change notifications.
 */
using Telerik.Windows.Controls.Map;

namespace BoardToolbox.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Media;
    using BoardSharedStructures;
    using GalaSoft.MvvmLight;

    public class MapItem : ViewModelBase
    {
        #region Fields
        private double _bubbleSize;
        private string _description;
        private string _color;
        double _opacity;
        #endregion

        #region Constructors

        public MapItem()
        {
            // Each item starts at zoom 4.5 with an allowed range of 1 to 20.
            BaseZoomLevel = 4.5;

            ZoomRange = new ZoomRange(1, 20);

            // 0.8 is also the opacity SetGroup restores when no group is selected.
            PointOpacity = 0.8;
        }

        #endregion Constructors

        #region Public Properties
        /// <summary>
        /// The value of the marked cell.
        /// </summary>
        public IBoardDataViewValue DataViewValue { get; set; }

        /// <summary>
        /// The row index.
        /// </summary>
        public int BoardTableRowIndex { get; set; }

        /// <summary>
        /// The setter raises no notification, so a bound view won't see later changes.
        /// </summary>
        public double BubbleSize
        {
            get
            {
                return _bubbleSize;
            }
            set
            {
                _bubbleSize = value;
            }
        }

        /// <summary>
        /// The location tooltip.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Tooltip function.
        /// </summary>
        public Func<int, string> TooltipFunc { get; set; }

        /// <summary>
        /// Location tooltip.
        /// </summary>
        public string Description
        {
            get
            {
                // Lazy: TooltipFunc is called once with the row index and the text is cached.
                // TooltipFunc must be set before the first read or a NullReferenceException
                // follows. A null or empty result is recomputed on every read.
                if (String.IsNullOrEmpty(_description))
                {
                    _description = TooltipFunc(BoardTableRowIndex);
                }
                return _description;
            }
        }

        /// <summary>
        /// The location.
        /// </summary>
        public Location Location { get; set; }

        public double BaseZoomLevel { get; set; }
        public ZoomRange ZoomRange { get; set; }
        public String Group { get; set; }

        /// <summary>
        /// With Group "North": SetGroup("North") gives 1.0, SetGroup("South") gives 0.3 and
        /// SetGroup(null) gives 0.8. The comparison is ordinal and case-sensitive.
        /// </summary>
        public void SetGroup(string groupName)
        {
            if (String.IsNullOrEmpty(groupName))
            {
                PointOpacity = 0.8;
                return;
            }
            if (groupName == Group)
            {
                PointOpacity = 1.0;
                return;
            }

            PointOpacity = 0.3;
        }

        public String Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
                RaisePropertyChanged("Color");
            }
        }

        public double PointOpacity
        {
            get
            {
                return _opacity;
            }
            set
            {
                _opacity = value;
                RaisePropertyChanged("PointOpacity");
            }
        }
        #endregion // Public Properties
    }
}
