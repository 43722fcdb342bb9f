/*
 * Shows a data grid as a fixed, read-only view: only the first layout assigned is taken, cloned
 * and locked block by block, drill-down is switched off in configuration and in both command
 * handlers, right-clicks are swallowed, and the row indicator is hidden after each display.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using BoardSharedStructures;
using System.ComponentModel;
using BoardUtilities;
using BoardUtilities.Globalization;

// ReSharper disable once CheckNamespace
namespace BoardToolbox.Controls.DXGrid
{
    /// <summary>
    /// Interaction logic for CartsDataViewControl.xaml
    /// </summary>
    public sealed partial class CartsDataViewControl : DXGridControl
    {
        public CartsDataViewControl() : base(false)
        {
            // Configuration is assigned through the overridden setter, which sets DisableDrillDown
            // to true.
            ConfigurationProperties = (ControlConfigurationProperties)new DataViewConfigurationProperties();
            InitializeComponent();
            Initialize(false);
            // Width and Height bindings are cleared so that no binding drives the size.
            BindingOperations.ClearBinding(this, WidthProperty);
            BindingOperations.ClearBinding(this, HeightProperty);
        }

        #region overrides

        protected override void DisplayLayoutResult() {
            base.DisplayLayoutResult();
            // The indicator width is zeroed only when the view is a TableView.
            if (Grid.View is DevExpress.Xpf.Grid.TableView)
                ((DevExpress.Xpf.Grid.TableView) Grid.View).IndicatorWidth = 0;
        }

        public override Layout Layout
        {
            get { return base.Layout; }
            set
            {
                // Once a layout is present, later assignments are ignored, and so is null while
                // none is set.
                if (Equals(Layout, value) || Layout != null)
                    return;
                // The value is XAML-cloned and only its CoreLayout goes into a new DataViewLayout,
                // so the caller's object is not changed; each block has AllowChanges set to false.
                base.Layout = new DataViewLayout();
                Layout layout = Cloner.XamlClone(value);
                Layout.CoreLayout = layout.CoreLayout;
                Layout.CoreLayout.Blocks.ToList()
                    .ForEach(x => x.Value.AllowChanges = false);
            }
        }

        public override DevExpress.Xpf.Grid.GridControl Grid
        {
            get { return _grid; }
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            // The event is marked handled without calling base, so no base right-click handling
            // runs.
            e.Handled = true;
        }

        /// <summary>
        /// Both drill-down handlers are left empty, so these commands do nothing.
        /// </summary>
        protected override void OnConfigureDrillDownCommand(object sender, ExecutedRoutedEventArgs e)
        {
        }

        protected override void OnDrillDownCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override ControlConfigurationProperties ConfigurationProperties
        { 
            get { return base.ConfigurationProperties; }
            set
            {
                // Configurations of other types pass through unchanged.
                var dataViewConfigurationProperties = value as DataViewConfigurationProperties;
                if (dataViewConfigurationProperties != null)
                {
                    dataViewConfigurationProperties.DisableDrillDown = true;
                }
                base.ConfigurationProperties = value;
                NotifyPropertyChanged("ConfigurationProperties");
            }
        }

        #endregion overrides
     }
}
