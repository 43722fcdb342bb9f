/*
 * Routes the treemap configurator's color commands. The color command's can-execute and execute
 * checks go to ConfigurationControlUtilities under the property name "ColorBrush". The
 * default-color command is enabled only in design mode with at least one referenced object, and it
 * sets the common ColorBrush value to null.
 */
using System.Windows.Input;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardToolbox.Controls
{
    public partial class TreemapControlConfigurator
    {
        public TreemapControlConfigurator()
        {
            InitializeComponent();
        }

        internal Screen OwnerScreenObj
        {
            // The screen is taken from the first referenced object alone.
            get { return BoardBaseClasses.BoardContext.Current.GetScreen(ReferenceObjs[0].OwnerScreen); }
        }

        public void ColorBrushCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageCanExecute("ColorBrush", this, e);
        }

        public void ColorBrushCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ColorBrush", this, e);
        }

        public void DefaultColorBrushCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ReferenceObjs.Count > 0 && BoardBaseClasses.BoardContext.Current.IsDesignMode;
        }

        public void DefaultColorBrushCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.SetCommonValue("ColorBrush", null, this);
        }
    }
}
