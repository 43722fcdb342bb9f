/*
 * Builds the accordion's item tree from the container's folders, gathers first-level items under
 * one group named after the folder, marks items matching the current screen or capsule as
 * selected, and shows the empty-list alert only when no top-level item remains.
 */
using BoardSharedStructures;
using BoardUILibrary;
using System.Windows;

namespace BoardToolbox.Controls
{
    public class AccordionMenuViewModel : NavigationControlViewModel
    {
        public AccordionMenuViewModel(SiteMapContainer container, MenuItemConfigurations level0, MenuItemConfigurations containerConf,
            MenuItemConfigurations childConf, BoardSharedStructures.IActionExecuter executer)
            : base(container)
        {
            createRecursive(level0, containerConf, childConf, executer, null);
            string name = model == null ? "" : model.Name;
            groupFirstLevel(name, level0, Children, container.Icon);
            SelectActual(Children);
            ShowAlert = Children.Count > 0 ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
