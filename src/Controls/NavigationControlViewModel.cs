/*
 * Base view model for the navigation menus. It wraps a site-map folder and a hidden root item
 * whose children form the visible list. Derived menus call createRecursive to mirror the folder
 * tree as menu items, optionally groupFirstLevel to gather first-level items under one header,
 * then SelectActual to mark the current screen. Dispose releases every item and leaves the object
 * unusable.
 */
using BoardUILibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using BoardSharedStructures;
using BoardBaseClasses;
using System.Windows.Controls;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
    public class NavigationControlViewModel : IDisposable
    {

        protected SiteMapFolder model;
        /// <summary>
        /// Hidden root item; Children exposes its children and is null when no root exists.
        /// </summary>
        private SimpleMenuItem mItem;

        public Collection<SimpleMenuItem> Children
        {
            get
            {
                return mItem == null ? null : mItem.Children;
            }
        }


        public Visibility ShowAlert
        {
            get;
            protected set;
        }

        public string AlertMessage
        {
            get
            {
                return Localize.Me("No items to show!");
            }
        }

        /// <summary>
        /// Only a SiteMapFolder container sets model and creates the root. For anything else, model
        /// stays null and Children returns null.
        /// </summary>
        public NavigationControlViewModel(BoardSharedStructures.SiteMapContainer container)
        {
            if (container != null && container is SiteMapFolder)
            {
                model = (SiteMapFolder)container;
                mItem = new SimpleMenuItem();
            }
        }

        /// <summary>
        /// Top-level items get the level0 look, while every deeper item gets containerConf through
        /// create. Sub-folders are mirrored recursively, and nodes become leaf items.
        /// </summary>
        protected void createRecursive(MenuItemConfigurations level0, MenuItemConfigurations containerConf,
            MenuItemConfigurations childConf, IActionExecuter executer, IActionExecuter containerExecuter)
        {
            if (model != null)
            {
                Children.Clear();
                SimpleMenuItem menItem;
                foreach (SiteMapContainer item in model.Folders)
                {
                    menItem = new SimpleMenuItem(item, level0, childConf, executer, containerExecuter);

                    if (item is SiteMapFolder)
                    {
                        create(menItem.Children, ((SiteMapFolder)item).Folders, containerConf, childConf, executer, containerExecuter);
                    }
                    mItem.Children.Add(menItem);
                }
            }
        }

        private void create(Collection<SimpleMenuItem> children, ICollection<SiteMapContainer> folders,
            MenuItemConfigurations containerConf, MenuItemConfigurations childConf, IActionExecuter executer, IActionExecuter containerExecuter)
        {
            children.Clear();
            SimpleMenuItem menItem;
            foreach (SiteMapContainer item in folders)
            {
                menItem = new SimpleMenuItem(item, containerConf, childConf, executer, containerExecuter);
                if (item is SiteMapFolder)
                {
                    create(menItem.Children, ((SiteMapFolder)item).Folders, containerConf, childConf, executer, containerExecuter);
                }
                children.Add(menItem);
            }
        }

        /// <summary>
        /// Moves every FIRSTLEVEL item, in its original order, into a new header item inserted at
        /// index 0. Example: [A(first), F, B(first)] becomes [header{A, B}, F]. With no such item
        /// the collection is left unchanged. The header icon comes from the model.
        /// </summary>
        protected void groupFirstLevel(string name, MenuItemConfigurations containerConf, Collection<SimpleMenuItem> collectionTogroup, Brush mainIcon)
        {
            SimpleMenuItem mitem = new SimpleMenuItem() { Name = name, ItemConfigurations = containerConf };
            if (model != null)
            {
                mitem.Icon = (Brush)model.Icon;
            }
            // The matches are copied to a list first because items are removed from
            // collectionTogroup inside the loop.
            List<SimpleMenuItem> compiuti = collectionTogroup.Where(item => item.NavigationType == NavigationType.FIRSTLEVEL).ToList();
            if (compiuti.Count > 0)
            {
                foreach (SimpleMenuItem item in compiuti)
                {
                    mitem.Children.Add(item);
                    collectionTogroup.Remove(item);
                }
                collectionTogroup.Insert(0, mitem);
            }
        }

        /// <summary>
        /// Walks the whole tree and sets IsSelected on items whose Id parses to the current
        /// screen's Guid or contains the current capsule's name. It only ever sets the flag to
        /// true, so several items can end up selected.
        /// </summary>
        protected void SelectActual(Collection<SimpleMenuItem> children)
        {
            if (children != null)
            {
                Guid id;
                foreach (SimpleMenuItem item in children)
                {
                    id = Guid.Empty;
                    Guid.TryParse(item.Id, out id);
                    if ((id != Guid.Empty && BoardContext.Current.CurrentScreen != null && id == BoardContext.Current.CurrentScreen.Guid) ||
                        (!string.IsNullOrEmpty(item.Id) && item.Id.Contains(BoardContext.Current.CurrentCapsule.Name)))
                    {
                        item.IsSelected = true;
                    }
                    SelectActual(item.Children);
                }
            }
        }

        /// <summary>
        /// Disposes the items, then the root. Any other call on this object afterwards fails, because the
        /// root is null.
        /// </summary>
        public virtual void Dispose()
        {
            // A repeated Dispose returns here and does nothing.
            if (mItem == null)
            {
                return;
            }
            foreach (SimpleMenuItem item in Children)
            {
                item.Dispose();
            }
            Children.Clear();
            mItem.Dispose();
            mItem = null;
            model = null;
        }
    }
}
