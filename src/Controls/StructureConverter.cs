/*
 * Reshapes a collection of site map containers for display, one level deep. Each top-level folder
 * is cloned and its children are regrouped. Leaf items go into an unnamed folder placed first, and
 * subfolders follow. Example: a folder with [A, subfolder S, B] becomes [""{A, B}, S]. Containers
 * that are not folders pass through as they are.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using BoardSharedStructures;
using BoardUtilities;
using Telerik.Windows.Controls.Charting;

namespace BoardToolbox.Controls
{
    public class StructureConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var folderList = new ObservableCollection<SiteMapContainer>();
            foreach (SiteMapContainer folder in ((ObservableCollection<SiteMapContainer>)value))
            {
                if (folder is SiteMapFolder)
                {
                    // Working on a clone means clearing its children leaves the source folder
                    // intact; the loop below still reads the source folder's children.
                    SiteMapFolder f = Cloner.XamlClone((SiteMapFolder)folder);
                    f.Folders.Clear();

                    var folder21 = new SiteMapFolder("");
                    f.AddContainer(folder21);
                    foreach (SiteMapContainer folder2 in ((SiteMapFolder)folder).Folders)
                    {
                        if (folder2 is SiteMapFolder)
                        {
                            // Subfolders are added as the source objects themselves, not clones.
                            f.AddContainer(folder2);
                        }
                        else
                        {
                            folder21.AddContainer(folder2);
                        }
                    }
                    // With no leaf children, index 0, taken to be the unnamed folder added before
                    // any subfolder, is dropped; a folder with only subfolders therefore keeps
                    // them unwrapped.
                    if (folder21.Folders.Count() == 0)
                    {
                        f.Folders.RemoveAt(0);
                    }
                    folderList.Add(f); 

                }
                else
                {
                    folderList.Add(folder);
                }
            }
            return folderList;
        }



        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion back always throws, so a binding using this converter has to be one-way.
            throw new NotImplementedException();
        }

        #endregion
    }
}
