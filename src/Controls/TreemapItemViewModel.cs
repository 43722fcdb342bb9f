/*
 * Leaf node of the treemap: a bindable item whose size comes from a parse function applied to its
 * primary data value. A colorizer may desaturate its display color according to a secondary value.
 * It has no children and gets a fresh Guid when created. It raises change notifications for
 * selection and color, and it builds its tooltip lazily from a table row index.
 */
using BoardClientLibrary.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;
using GalaSoft.MvvmLight;
using Telerik.Windows.Controls.ColorEditor;

namespace BoardToolbox.Controls
{
    public class TreemapItemViewModel: ViewModelBase, ITreemapItem, IVisitableItem
    {
        private bool _isSelected;
        private string _color;
        private string _tooltip;

        public Guid Id { get; set; }
        public IBoardDataViewValue DataViewValue { get; set; }
        public IBoardDataViewValue SecondaryDataViewValue { get; set; }
        public BoardDesaturationColorizer Colorizer { get; set; }
        public string Name { get; set; }
        public string ToolTipHeader { get; set; }
        public int BoardTableRowIndex { get; set; }
        public Func<int, string> TooltipFunc { get; set; }

        public string Tooltip
        {
            get
            {
                if (string.IsNullOrEmpty(_tooltip))
                {
                    // The tooltip is computed once from the row index and cached; an empty result
                    // is computed again on the next read, and TooltipFunc must be set before the
                    // first read.
                    _tooltip = TooltipFunc.Invoke(BoardTableRowIndex);
                }
                return _tooltip;
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        public double Value
        {
            get { return ParseNumberFunction == null ? 0 : ParseNumberFunction.Invoke(DataViewValue); }
        }

        public HashSet<ITreemapItem> Children
        {
            // Leaves return null children, so GetChildren gives visitors nothing to descend into.
            get { return null; }
        }

        public double SecondaryValue
        {
            get
            {
                return ParseNumberFunction == null ? 0 : ParseNumberFunction.Invoke(SecondaryDataViewValue);
            }
        }

        public string Color
        {
            get
            {
                // With a secondary value and a colorizer, the stored color is parsed and adjusted
                // by SecondaryValue on every read; otherwise the stored string is returned as it
                // is.
                if (SecondaryDataViewValue != null && Colorizer != null)
                {
                    return Colorizer.GetColorAsString(ColorConverter.ColorFromString(_color), SecondaryValue);
                }
                return _color;
            }
            set
            {
                _color = value;
                RaisePropertyChanged("Color");
            }
        }

        public TreemapItemViewModel()
        {
            Id = Guid.NewGuid();
        }

        public void ApplyColorIfEmpty(string color)
        {
            // Checks the stored field rather than Color, so a colorized value does not count as
            // already set.
            if (string.IsNullOrEmpty(_color))
            {
                Color = color;
            }
        }

        public void ApplyColor(string color)
        {
            Color = color;
        }

        public IEnumerable GetChildren()
        {
            return Children;
        }

        public Func<IBoardDataViewValue, double> ParseNumberFunction { get; set; }
    }
}
