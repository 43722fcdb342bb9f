/*
 * Provides two grid data-entry editors, a combo box and a text box, each keeping its value in
 * CurrentValue. CurrentValue is bound to the control's own SelectedItem or Text, with the control
 * itself as source. Raising PropertyChanged on each assignment keeps the visible value and
 * CurrentValue in step. Each editor carries per-column-type flags, process and reset delegates
 * exposed as properties, and an OldValue that IsChanged compares against. BlockTemplateSelector
 * supplies the combo's item template by resource lookup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
using BoardSharedStructures;


namespace BoardToolbox.Controls.DXGrid
{
    public class DataEntryComboBox : ComboBox, INotifyPropertyChanged, IDataEntryViewHelper
    {
        private readonly ProcessNewValueDelegate _processNewValueDelegate;
        private readonly ResetDelegate _resetDelegate;
        private object _currentValue;
        private readonly bool _usableOnNumbers;
        private readonly bool _usableOnDates;
        private readonly bool _usableOnText;
        public DataEntryComboBox(bool usableOnNumbers, bool usableOnDates, bool usableOnText, IEnumerable source, ProcessNewValueDelegate processNewValueDelegate, ResetDelegate resetDelegate)
        {

            ItemTemplateSelector = new BlockTemplateSelector();
            _processNewValueDelegate = processNewValueDelegate;
            _usableOnText = usableOnText;
            _usableOnDates = usableOnDates;
            _usableOnNumbers = usableOnNumbers;
            _resetDelegate = resetDelegate;
            ItemsSource = source;

            // A two-way binding that updates on PropertyChanged: each selection writes
            // CurrentValue immediately, and assigning CurrentValue moves the selection.
            var b = new System.Windows.Data.Binding("CurrentValue")
            {
                Source = this,
                UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                Mode = System.Windows.Data.BindingMode.TwoWay
            };

            this.SetBinding(ComboBox.SelectedItemProperty, b);
        }

        public ResetDelegate Reset
        {
            get
            {
                return _resetDelegate;
            }
        }
        public ProcessNewValueDelegate ProcessNewValue
        {
            get
            {
                return _processNewValueDelegate;
            }
        }


        public object CurrentValue
        {
            get
            {
                return _currentValue;
            }
            set
            {

                _currentValue = value;
                NotifyPropertyChanged("CurrentValue");

            }
        }

        public object OldValue
        {
            get;
            set;
        }

        /// <summary>
        /// With both values set to null, IsChanged returns false afterwards.
        /// </summary>
        public void ResetMe()
        {
            OldValue = null;
            CurrentValue = null;
        }

        public bool CanBeUsedOnThisColumn(ColumnTypeEnum type)
        {
            // Column types other than Text, Number and Date always return false.
            switch (type)
            {
                case ColumnTypeEnum.Text:
                    return _usableOnText;
                case ColumnTypeEnum.Number:
                    return _usableOnNumbers;
                case ColumnTypeEnum.Date:
                    return _usableOnDates;
                default:
                    return false;
            }

        }

        public bool IsChanged()
        {
            // Both operands are typed object, so == here compares references, not values.
            return !(CurrentValue == OldValue);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }

    /// <summary>
    /// Text box counterpart of DataEntryComboBox, with the same flags, delegates and change
    /// tracking but no item source.
    /// </summary>
    public class DataEntryTextBox : TextBox, INotifyPropertyChanged, IDataEntryViewHelper
    {
        private readonly ProcessNewValueDelegate _processNewValueDelegate;
        private readonly ResetDelegate _resetDelegate;
        private object _currentValue;
        private readonly bool _usableOnNumbers;
        private readonly bool _usableOnDates;
        private readonly bool _usableOnText;
        public DataEntryTextBox(bool usableOnNumbers, bool usableOnDates, bool usableOnText, ProcessNewValueDelegate processNewValueDelegate, ResetDelegate resetDelegate)
        {

            _processNewValueDelegate = processNewValueDelegate;
            _usableOnText = usableOnText;
            _usableOnDates = usableOnDates;
            _usableOnNumbers = usableOnNumbers;
            _resetDelegate = resetDelegate;
            // No Mode is given, and TextBox.Text binds two-way by default in WPF. Each keystroke
            // therefore updates CurrentValue, because of the PropertyChanged trigger.
            var b = new System.Windows.Data.Binding("CurrentValue") { Source = this, UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged };
            this.SetBinding(TextBox.TextProperty, b);
        }




        public void ResetMe()
        {
            // Both values are set to the same string.Empty instance, so the reference comparison
            // in IsChanged returns false after a reset.
            OldValue = string.Empty;
            CurrentValue = string.Empty;
        }

        public bool CanBeUsedOnThisColumn(ColumnTypeEnum type)
        {
            switch (type)
            {
                case ColumnTypeEnum.Text:
                    return _usableOnText;
                case ColumnTypeEnum.Number:
                    return _usableOnNumbers;
                case ColumnTypeEnum.Date:
                    return _usableOnDates;
                default:
                    return false;
            }

        }

        public bool IsChanged()
        {
            return !(CurrentValue == OldValue);
        }

        public ResetDelegate Reset
        {
            get
            {
                return _resetDelegate;
            }
        }
        public ProcessNewValueDelegate ProcessNewValue
        {
            get
            {
                return _processNewValueDelegate;
            }
        }



        public object CurrentValue
        {
            get
            {
                return _currentValue;
            }
            set
            {

                _currentValue = value;
                NotifyPropertyChanged("CurrentValue");

            }
        }

        public object OldValue
        {
            get;
            set;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

    }

    public class BlockTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The container must be a ContentPresenter, or the cast throws. FindResource throws if
            // the key is not found from the presenter.
            ContentPresenter cp = (ContentPresenter)container;
            if (cp.TemplatedParent is ComboBox)
            {
                return (System.Windows.DataTemplate)cp.FindResource("BlockComboCollapsed");
            }
            else
            {
                return (System.Windows.DataTemplate)cp.FindResource("BlockComboCollapsed");
            }
        }
    }
}
