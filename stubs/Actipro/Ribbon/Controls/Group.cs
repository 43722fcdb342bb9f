// Stand-in for Actipro's ribbon control library: the ribbon group.
namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// A group of ribbon items; a WPF items control that lays its items side by side.
    /// </summary>
    public class Group : System.Windows.Controls.ItemsControl
    {
        static Group()
        {
            var panel = new System.Windows.FrameworkElementFactory(typeof(System.Windows.Controls.StackPanel));
            panel.SetValue(System.Windows.Controls.StackPanel.OrientationProperty, System.Windows.Controls.Orientation.Horizontal);
            ItemsPanelProperty.OverrideMetadata(typeof(Group), new System.Windows.FrameworkPropertyMetadata(new System.Windows.Controls.ItemsPanelTemplate(panel)));
        }
    }
}
