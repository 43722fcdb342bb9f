/*
 * Chooses a tree template for each item. A SimpleMenuItem whose NavigationType is container gets
 * the hierarchical template so that it can show children. Any other item, including null, gets the
 * child template.
 */
using System.Windows.Controls;
using Telerik.Windows.Controls;
using System.Windows;
using BoardUILibrary;

namespace BoardToolbox.Controls
{
  public class TreeItemSelector : DataTemplateSelector
  {
    private HierarchicalDataTemplate treeContainer;

    public HierarchicalDataTemplate TreeContainerTemplate
    {
      get { return treeContainer; }
      set { treeContainer = value; }
    }

    private DataTemplate treeChild;

    public DataTemplate TreeChildTemplate
    {
      get { return treeChild; }
      set { treeChild = value; }
    }

    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      // Either template property may be unset, in which case null is returned.
      if (item is SimpleMenuItem && ((SimpleMenuItem)item).NavigationType == NavigationType.container) return treeContainer;
      return treeChild;
    }
  }
}
