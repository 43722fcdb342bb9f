/*
 * Renders a preview bitmap of the breadcrumb menu style. It builds a one-folder sample site map
 * and switches the passed navigation settings into preview mode with 32-pixel icons. It then fills
 * the view model with one sample item and snapshots a FlatItemsMenu bound to those settings into
 * base.Image.
 */
using System.Windows;
using BoardSharedStructures;

using System.Windows.Controls;
using System.Windows.Threading;
using BoardUtilities;
using BoardUILibrary;

namespace BoardToolbox.Controls
{
    public class MenuStylePreview : StylePreview
    {
        protected override void GenerateImage(ControlConfigurationProperties confSettings)
        {
            SiteMapDefinition newDefin = new SiteMapDefinition();
            newDefin.Root.Folders.Add(new SiteMapNode() { RealName = "Screen" });
        

		    // confSettings must be a NavigationControlConfigurationProperties and its Vm a
		    // FlatItemsMenuViewModel, or these casts throw InvalidCastException.
		    NavigationControlConfigurationProperties settings = (NavigationControlConfigurationProperties)confSettings;
            settings.IsInPreview = true;
            settings.StartFolder = newDefin.Root;
            settings.NavigatorStyle = SelectMenuStyle.Breadcrumb;
            settings.ShowImages = true;
            settings.IconsWidth = settings.IconsHeight = 32;

            settings.Vm.Children.Clear();

            settings.ItemsForeground = settings.ItemsForeground;

            settings.Vm.Children.Add(new SimpleMenuItem(new SiteMapNode() { RealName = "Screen" }, settings.SubgroupsConfigurations, settings.ItemsConfigurations));

           	((FlatItemsMenuViewModel)settings.Vm).Columns = 1;
            
			((FlatItemsMenuViewModel)settings.Vm).setInPreview();

            // Sizes follow the icon height: with 32-pixel icons the menu is 140 by 44 and the
            // snapshot is 150 by 52.
            FlatItemsMenu i = new FlatItemsMenu { Width = 140, Height = settings.IconsHeight + 12};
            i.DataContext = settings;

            base.Image = Utils.GetBitmapImageSnapshot(i, 150, (int)(settings.IconsHeight + 20));
            
            

        }
    }
}
