/*
 * Wraps a BoardSeries for data binding. It forwards title, attributes and points to the model and
 * raises change notifications on sets. Colors are exposed through DynamicColorWrapper over the
 * model's own color dictionary, so a binding can read or write a color by key name. Every color
 * set first runs the model's ApplyColorsAction, which CategoricalSerieFactory points at its
 * SetColors, and then ResetDataPoints. ResetDataPoints reassigns the points so views redraw with
 * the new colors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.Windows;
using System.Windows.Media;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;
using BoardSharedStructures;
using GalaSoft.MvvmLight;

namespace BoardToolbox.Controls
{
    public class BoardSeriesViewModel : ViewModelBase
    {
        public BoardSeriesViewModel(BoardSeries model)
        {
            Model = model;

            // The wrapper holds the model's dictionary itself, so every set through Colors changes
            // the stored SeriesAttributes.Colors.
            var myDynamicColors = new DynamicColorWrapper(model.Attributes.Colors)
                                      {
                                          AfterSetAction = () =>
                                                               {
                                                                   if (Model.ApplyColorsAction != null)
                                                                   {
                                                                       Model.ApplyColorsAction();
                                                                   }
                                                                   // Runs after the colors have been copied onto the
                                                                   // points, so the refresh shows the updated point
                                                                   // colors.
                                                                   ResetDataPoints();
                                                               }
                                      };
            Colors = myDynamicColors;
        }

        private BoardSeries Model { get; set; }

        public bool IsOnSecondaryAxis
        {
            get { return Attributes.IsOnSecondaryAxis; }
            set
            {
                Attributes.IsOnSecondaryAxis = value;
                RaisePropertyChanged(() => IsOnSecondaryAxis);
            }
        }

        public bool IsClosed
        {
            get { return Attributes.IsClosed; }
            set
            {
                Attributes.IsClosed = value;
                RaisePropertyChanged(() => IsClosed);
            }
        }

        public string Title
        {
            get { return Model.Title; }
        }

        public SeriesAttributes Attributes
        {
            get { return Model.Attributes; }
        }

        public IEnumerable<BoardDataPoint> DataPoints
        {
            get { return Model.DataPoints; }
            set
            {
                Model.DataPoints = value;
                RaisePropertyChanged(()=> DataPoints);
            }
        }

        public DynamicColorWrapper Colors { get; set; }

        private CartesianAxis _horizontalAxis;
        public CartesianAxis HorizontalAxis
        {
            get { return _horizontalAxis; }
            set
            {
                _horizontalAxis = value;
                RaisePropertyChanged(() => HorizontalAxis);
            }
        }

        private CartesianAxis _verticalAxis;
        public CartesianAxis VerticalAxis
        {
            get { return _verticalAxis; }
            set
            {
                _verticalAxis = value;
                RaisePropertyChanged(() => VerticalAxis);
            }
        }

        public Type SeriesType { get; set; }

        public ChartSeriesCombineMode CombineMode
        {
            // Attributes keeps the combine mode as a plain int, and this converts it to and from
            // the Telerik enum.
            get { return (ChartSeriesCombineMode)Enum.ToObject(typeof(ChartSeriesCombineMode), Attributes.CombineMode); }
            set
            {
                Attributes.CombineMode = (int)value;
                RaisePropertyChanged(() =>CombineMode);
            }
        }

        public Func<BoardCategoricalDataPoint, string> TooltipHeaderFunction { get; set; }

        public Func<IBoardDataViewValue, string> TooltipFunction { get; set; }

        public void ResetDataPoints()
        {
            // Assigning null and then the same sequence gives bound views two real value changes,
            // so they drop and re-read the points instead of keeping the old rendering.
            var data = DataPoints;
            DataPoints = null;
            DataPoints = data;
            // Also re-announces Colors so bindings that go through the wrapper read their values
            // again.
            RaisePropertyChanged(()=>Colors);
        }

        public BoardSeries GetModel()
        {
            return Model;
        }
    }

    /// <summary>
    /// Dynamic object that turns a string-to-string color dictionary into bindable members and an
    /// indexer, with change notification on writes.
    /// </summary>
    public class DynamicColorWrapper : DynamicObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Called after every write through TrySetMember or the indexer, so it has to be assigned
        /// before any color is set.
        /// </summary>
        public Action AfterSetAction { get; set; }
        private Dictionary<string, string> _dictionary = new Dictionary<string, string>();

        public DynamicColorWrapper()
        {
        }

        public DynamicColorWrapper(Dictionary<string, string> dictionary)
        {
            _dictionary = dictionary;
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return (_dictionary.Keys);
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            string ret;
            // An unknown key yields null but still reports success, so binding to a color name
            // that is not stored gives null instead of a binding error.
            _dictionary.TryGetValue(binder.Name, out ret);
            result = ret;
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            // Values are stored as text through ToString, so the value must not be null.
            _dictionary[binder.Name] = value.ToString();
            OnPropertyChanged(binder.Name);
            AfterSetAction();
            return true;
        }

        public object this[string columnName]
        {
            get
            {
                if (_dictionary.ContainsKey(columnName))
                    return _dictionary[columnName];
                else
                    return null;
            }
            set
            {
                if (!_dictionary.ContainsKey(columnName))
                {
                    _dictionary.Add(columnName, value.ToString());
                    OnPropertyChanged(columnName);
                }
                else
                {
                    // Compares references, not text: a change is raised unless value is the very
                    // string instance already stored. AfterSetAction below runs either way.
                    if ((object)_dictionary[columnName] != value)
                    {
                        _dictionary[columnName] = value.ToString();
                        OnPropertyChanged(columnName);
                    }
                }
                AfterSetAction();
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

    }
}
