/*
 * Ribbon configuration panel for navigation controls. On initialization it flattens the current
 * capsule's site map and a capsule structure into two folder lists for start-folder choices. It
 * rebuilds the first list whenever the site map raises PropertyChanged, until Dispose
 * unsubscribes. Its command handlers disable commands when ReferenceObjs is null or empty and
 * otherwise pass the property name to ConfigurationControlUtilities. MenuStyleExecute also resizes
 * navigation controls after a style change.
 */
using System.Linq;
using System;
using BoardSharedStructures;

using System.Windows.Controls;
using System.Windows.Input;
using BoardClientLibrary;
using BoardServerInterface;
using System.Collections.ObjectModel;
using BoardBaseClasses;
using BoardUtilities;
using System.Windows.Media;
using System.ComponentModel;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Interaction logic for NavigationSelectConfiguration.xaml
    /// </summary>
    public partial class NavigationSelectConfiguration : BoardRibbonConfigurationControl
    {
        private static Brush br = new BrushConverter().ConvertFromString("#FF548DD4") as Brush;

        /// <summary>
        /// Flat, depth-first list of every folder in the current capsule's site map, root first; it
        /// is cleared and refilled on each site map change.
        /// </summary>
        public ObservableCollection<SiteMapFolder> StartFolders
        {
            get;
            set;
        }

        /// <summary>
        /// Same kind of list, built once from SearchStartFolder.GetCapsuleStructure and never
        /// refreshed afterwards.
        /// </summary>
        public ObservableCollection<SiteMapFolder> CapsuleStartFolders
        {
            get;
            set;
        }

        public NavigationSelectConfiguration()
        {
            // Both collections are created before InitializeComponent, so any markup that reads
            // them while loading finds them non-null.
            StartFolders = new ObservableCollection<SiteMapFolder>();
            CapsuleStartFolders = new ObservableCollection<SiteMapFolder>();
            InitializeComponent();
            
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // This subscription is paired with the removal in Dispose. Without that removal, the
            // site map held by BoardContext would keep this panel referenced and keep refilling
            // its list.
            AddFolder(BoardContext.Current.CurrentCapsule.SiteMapDefinition.Root, StartFolders);
            BoardContext.Current.CurrentCapsule.SiteMapDefinition.PropertyChanged += SiteMapDefinition_PropertyChanged;

            ObservableCollection<SiteMapFolder> cpaColl = new ObservableCollection<SiteMapFolder>();

            // The capsule structure root is wrapped in a temporary collection only to be walked;
            // its first element alone seeds CapsuleStartFolders.
            cpaColl.Add(SearchStartFolder.GetCapsuleStructure());
            AddFolder(cpaColl[0], CapsuleStartFolders);

        }

        public override void Dispose()
        {
            base.Dispose();
            BoardContext.Current.CurrentCapsule.SiteMapDefinition.PropertyChanged -= SiteMapDefinition_PropertyChanged;
        }

        private void SiteMapDefinition_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change rebuilds the list, whichever property changed; clearing first
            // keeps folders from appearing twice.
            StartFolders.Clear();
            AddFolder(BoardContext.Current.CurrentCapsule.SiteMapDefinition.Root, StartFolders);
        }

        /// <summary>
        /// Adds Container, then recurses into its child folders in order, so a root holding A (with
        /// A1) and B yields Root, A, A1, B. Children that are not SiteMapFolder are skipped, and a
        /// null Folders ends that branch.
        /// </summary>
        private void AddFolder(SiteMapFolder Container, ObservableCollection<SiteMapFolder> collection)
        {
            
            collection.Add(Container);
            if(Container.Folders == null)
            {
                return;
            }
            foreach (SiteMapContainer c in Container.Folders)
            {
                if (c is SiteMapFolder)
                {
                    AddFolder((SiteMapFolder)c, collection);
                }
            }

        }


        public void MenuStyleCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {


            // Returning early keeps ManageCanExecute from seeing an empty selection. Otherwise
            // CanExecute starts true before the event goes to ManageCanExecute with the property
            // name, a pattern the other CanExecute handlers below repeat.
            if (ReferenceObjs == null || ReferenceObjs.Count == 0)
            {

                e.CanExecute = false;
                return;
            }
            else
            {
                e.CanExecute = true;
            }

            ConfigurationControlUtilities.ManageCanExecute("NavigatorStyle", this, e);
        }

        public void MenuStyleExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("NavigatorStyle", this, e);

            // The style is read after ManageExecute has run. Horizontal_lines, Drop_Down and
            // Breadcrumb give 400 by 50, Flat and Vertical_Lines give 240 by 300, and any other
            // style leaves the size unchanged. Objects that are not navigation controls are
            // skipped.
            foreach (NavigationControl nc in ReferenceObjs.OfType<NavigationControl>())
            {
                var l = nc.NavigationConfigurationProperties.NavigatorStyle;
                if (l == SelectMenuStyle.Horizontal_lines || l == SelectMenuStyle.Drop_Down || l == SelectMenuStyle.Breadcrumb)
                {
                    nc.ConfigurationProperties.Width = 400;
                    nc.ConfigurationProperties.Height = 50;
                }
                else if (l == SelectMenuStyle.Flat || l == SelectMenuStyle.Vertical_Lines)
                {
                    nc.ConfigurationProperties.Width = 240;
                    nc.ConfigurationProperties.Height = 300;

                }
            }

        }

        public void StartFolderCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {


            if (ReferenceObjs == null || ReferenceObjs.Count == 0)
            {

                e.CanExecute = false;
                return;
            }
            else
            {
                e.CanExecute = true;
            }


            ConfigurationControlUtilities.ManageCanExecute("StartFolder", this, e);
        }

        public void StartFolderExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("StartFolder", this, e);
        }

        public void MenuTargetCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {


            if (ReferenceObjs == null || ReferenceObjs.Count == 0)
            {

                e.CanExecute = false;
                return;
            }
            else
            {
                e.CanExecute = true;
            }

            ConfigurationControlUtilities.ManageCanExecute("MenuTarget", this, e);
        }

        public void MenuTargetExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("MenuTarget", this, e);
        }

        public void ShowImagesCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {


            if (ReferenceObjs == null || ReferenceObjs.Count == 0)
            {

                e.CanExecute = false;
                return;
            }
            else
            {
                e.CanExecute = true;
            }

            ConfigurationControlUtilities.ManageCanExecute("ShowImages", this, e);
        }

        public void ShowImagesExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ShowImages", this, e);
        }

        public void MenuStyleAndThemeCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {


            // Needs at least one NavigationControl, not just any selected object, and marks the
            // event handled itself without consulting ConfigurationControlUtilities.
            if (ReferenceObjs == null || ReferenceObjs.OfType<NavigationControl>().Count() == 0)
            {

                e.CanExecute = false;
            }
            else
            {
                e.CanExecute = true;
            }


            e.Handled = true;
        }

        public void SameTabCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ReferenceObjs == null || ReferenceObjs.Count == 0)
            {

                e.CanExecute = false;
                return;
            }
            // Every NavigationControl in the selection must target Window, and one with another
            // target disables the command; other object types are ignored.
            foreach (NavigationControl nc in ReferenceObjs.OfType<NavigationControl>())
            {
                if (nc.NavigationConfigurationProperties.MenuTarget != MenuTarget.Window)
                {
                    e.CanExecute = false;
                    return;
                }
            }

            e.CanExecute = true;            

            ConfigurationControlUtilities.ManageCanExecute("SameTab", this, e);
        }

        public void SameTabExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("SameTab", this, e);
        }

        public void ApplyDataCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ReferenceObjs == null || ReferenceObjs.Count == 0)
            {

                e.CanExecute = false;
                return;
            }
            // Same Window-target rule as SameTabCanExecute, applied to the data selection command.
            foreach (NavigationControl nc in ReferenceObjs.OfType<NavigationControl>())
            {
                if (nc.NavigationConfigurationProperties.MenuTarget != MenuTarget.Window)
                {
                    e.CanExecute = false;
                    return;
                }
            }
            e.CanExecute = true;

            ConfigurationControlUtilities.ManageCanExecute("ApplyDataSelection", this, e);
        }

        public void ApplyDataExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("ApplyDataSelection", this, e);
        }

        public void BigIconsCanExecute (object sender, CanExecuteRoutedEventArgs e)
        {
            if (ReferenceObjs == null || ReferenceObjs.Count == 0)
            {

                e.CanExecute = false;
                return;
            }
            else
            {
                e.CanExecute = true;
            }

            ConfigurationControlUtilities.ManageCanExecute("BigIcons", this, e);
        }

        public void BigIconsExecute(object sender, ExecutedRoutedEventArgs e)
        {
            ConfigurationControlUtilities.ManageExecute("BigIcons", this, e);
        }
    }
}
