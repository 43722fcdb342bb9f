/*
 * Builds a two-tier mega menu. After mirroring the folder tree, it gathers first-level items under
 * a top header named after the folder. It then repeats the grouping one level down inside each
 * top-level item, using untitled headers, before marking the current selection and setting the
 * empty alert.
 */
using BoardSharedStructures;
using System.Windows;
using System.Windows.Media;
using BoardUILibrary;

namespace BoardToolbox.Controls
{
    public class StandardMegaMenuViewModel: NavigationControlViewModel
    {
        public StandardMegaMenuViewModel(SiteMapContainer container, MenuItemConfigurations level0, MenuItemConfigurations containerConf,
            MenuItemConfigurations childConf, BoardSharedStructures.IActionExecuter executer)
            : base(container)
        {
            createRecursive(level0, containerConf, childConf, executer, null);
            string name = model == null ? "" : model.Name;
            groupFirstLevel(name, level0, Children, Brushes.Transparent);
            // This loop also visits the header just inserted at index 0.
            foreach (SimpleMenuItem item in Children)
            {
                groupFirstLevel("", containerConf, item.Children, null);
            }
            SelectActual(Children);
            ShowAlert = Children.Count > 0 ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
