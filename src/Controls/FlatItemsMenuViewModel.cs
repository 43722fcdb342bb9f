/*
 * Builds a single flat row or column of items, one per node directly under the container, and
 * skips sub-folders. The orientation picks which grid dimension gets the item count and which
 * layout is visible; setInPreview later switches to the preview layout instead.
 */
using BoardSharedStructures;
using System.Windows;
using BoardUILibrary;
using System.Windows.Controls;

namespace BoardToolbox.Controls
{
    public class FlatItemsMenuViewModel : NavigationControlViewModel
    {

        /// <summary>
        /// Zero leaves this dimension open; the constructor gives the item count to the other one.
        /// </summary>
        public int Rows
        {
            get;
            set;
        }
        public int Columns
        {
            get;
            set;
        }

        private bool isInPreview = false;
        private bool isHorizontal = false;
        private bool isVertical = false;

        public Visibility HorizontalVisibility
        {
            get
            {
                return isHorizontal ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility VerticalVisibility
        {
            get
            {
                return isVertical ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility PreviewVisibility
        {
            get
            {
                return isInPreview ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public FlatItemsMenuViewModel(SiteMapContainer container,
            MenuItemConfigurations childConf, IActionExecuter executer, Orientation orientation)
            : base(container)
        {
            Children.Clear();

            SimpleMenuItem mitem;
            // The container must be a SiteMapFolder, or this cast throws.
            foreach (SiteMapContainer ccc in ((SiteMapFolder)container).Folders)
            {
                if (ccc is SiteMapNode)
                {
                    mitem = new SimpleMenuItem(ccc, null, childConf, executer, null);
                    Children.Add(mitem);
                }
            }
            // Example: five nodes laid out horizontally give Rows 0 and Columns 5; laid out
            // vertically they give Rows 5 and Columns 0.
            if (orientation == Orientation.Horizontal)
            {
                isHorizontal = true;
                Rows = 0;
                Columns = Children.Count;
            }
            else
            {
                isVertical = true;
                Rows = Children.Count;
                Columns = 0;
            }
            SelectActual(Children);
            ShowAlert = Children.Count > 0 ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Hides both orientation layouts and the empty alert so that only the preview layout
        /// shows. The Visibility properties read the flags when they are read.
        /// </summary>
        public void setInPreview()
        {
            isInPreview = true;
            isHorizontal = false;
            isVertical = false;
            ShowAlert = Visibility.Collapsed;
        }
    }
}
