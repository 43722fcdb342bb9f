/*
 * Keeps a breadcrumb as a list of levels. Each entry of Children is one level, and that entry's
 * own children are the containers you can pick at that depth. Every container item gets a
 * BreadCrumbContainerSelected executer bound back to this view model, so picking a container calls
 * selectedContainer. That call cuts the trail after the level that holds the item and appends the
 * item as the new last level, building its children the first time it is used.
 */
using BoardUILibrary;
using System;
using System.Linq;
using BoardSharedStructures;
using System.Windows;

namespace BoardToolbox.Controls
{
    public class BreadCrumbViewModel: NavigationControlViewModel
    {
        /// <summary>
        /// These configurations and the executer are kept so that selectedContainer can build items
        /// for deeper levels the same way the constructor builds the first level.
        /// </summary>
        MenuItemConfigurations mlevel0;
        MenuItemConfigurations mcontainerConf;
        MenuItemConfigurations mchildConf;
        IActionExecuter defaultExecuter;

        public BreadCrumbViewModel(BoardSharedStructures.SiteMapContainer container, MenuItemConfigurations level0, MenuItemConfigurations containerConf,
            MenuItemConfigurations childConf, BoardSharedStructures.IActionExecuter executer)
            : base(container)
        {
            mlevel0 = level0;
            mcontainerConf = containerConf;
            mchildConf = childConf;
            defaultExecuter = executer;
            if (model != null)
            {
                Children.Clear();

                // The first level is a header item with the level0 look, and its children are the
                // model's direct folders.
                SimpleMenuItem item = new SimpleMenuItem() { ItemConfigurations = level0 };
                SimpleMenuItem mitem;
                foreach (SiteMapContainer ccc in model.Folders)
                {
                    mitem = new SimpleMenuItem(ccc, containerConf, childConf, executer, new BreadCrumbContainerSelected(this));
                    item.Children.Add(mitem);                    
                }
                Children.Add(item);
                SelectActual(Children);

            }
            ShowAlert = Children.Count > 0 ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// chiamato quando su breadcrumb viene premuto il pulsante container per ogni livello, ridispone gli elementi in breadcrumb in funzione di quello selezionato
        /// </summary>
        /// <param name="id">identificativo del container selezionato</param>
        public void selectedContainer(string id)
        {
            int i = 0;            
            SimpleMenuItem founded = null;
            bool trovato = false;
            // After the loops, i is the index of the level that holds the match. With no match, i
            // ends equal to Children.Count and nothing changes.
            for (i = 0; i < Children.Count; i++)
            {
                foreach (SimpleMenuItem item in Children[i].Children)
                {
                    if (item.Id == id)
                    {
                        founded = item;
                        trovato = true;                        
                        break;
                    }
                }
                if (trovato)
                {
                    break;
                }
            }
            // Only folders open a new level, so a matching node leaves the trail as it is.
            // Example: with levels [root, A], picking B from root's children removes A and gives
            // [root, B]; picking C from A's children gives [root, A, C].
            if (trovato && founded.Model is SiteMapFolder)
            {
                while (i + 1 < Children.Count)
                {
                    Children.RemoveAt(i + 1);
                }
                SimpleMenuItem item = founded;
                item.ItemConfigurations = mlevel0;
                // Children are built only once, so picking the same folder again reuses its items.
                // The item also stays in its parent level's children.
                if (item.Children.Count == 0)
                {
                    SimpleMenuItem mitem;
                    foreach (SiteMapContainer ccc in ((SiteMapFolder)founded.Model).Folders)
                    {
                        mitem = new SimpleMenuItem(ccc, mcontainerConf, mchildConf, defaultExecuter, new BreadCrumbContainerSelected(this));
                        item.Children.Add(mitem);
                    }

                }
                Children.Add(item);
                SelectActual(Children);
            }
        }

        public override void Dispose()
        {
            mlevel0 = null;
            mcontainerConf = null;
            mchildConf = null;
            defaultExecuter = null;
            base.Dispose();
        }
    }

    public class BreadCrumbContainerSelected : IActionExecuter
    {
        BreadCrumbViewModel mVm;
        public BreadCrumbContainerSelected(BreadCrumbViewModel vm)
        {
            mVm = vm;
        }

        /// <summary>
        /// The id passed in is matched against item Ids in selectedContainer.
        /// </summary>
        public void Execute(string actionId)
        {
            mVm.selectedContainer(actionId);
        }
    }
}
