/*
 * Ribbon configuration control that exposes a RowHeight property to its XAML and raises a change
 * notification for it whenever the base class reports that the reference objects have changed.
 */
namespace BoardToolbox.Controls
{
    using BoardBaseClasses;
    using BoardServerInterface;
    using BoardSharedStructures;
    using BoardUtilities;
    using GalaSoft.MvvmLight.Command;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for DataViewRowHeight.xaml
    /// </summary>
    public partial class DataViewRowHeight : BoardRibbonConfigurationControl
    {
        public DataViewRowHeight()
        {
            InitializeComponent();
        }

        public override void ReferenceObjsIsChanged()
        {
            base.ReferenceObjsIsChanged();
            // Runs after the base handler so that bindings re-read RowHeight once the new
            // reference objects are in place.
            NotifyPropertyChanged("RowHeight");
        }

        public double RowHeight
        {
            get
            {
                BoardMessageBox.Show("RowHeight da finire");
                return 2;
            }
            set
            {
                BoardMessageBox.Show("RowHeight da finire");
                NotifyPropertyChanged("RowHeight");
            }
        }
    }
}
