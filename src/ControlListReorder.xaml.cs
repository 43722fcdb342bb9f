/*
 * Builds a reorder view over a container's control list: the constructor snapshots each element's
 * dropped object into a shared static image table keyed by a fresh Guid stored in the element's
 * Tag, and ControlListReorderConverter later maps list items back to those images through that
 * Tag. The list shown is the container's own collection, so moves here reorder the container.
 * Dispose clears and releases the shared table, so images exist only while an instance is alive.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardToolbox.Controls.DXGrid;
using BoardUtilities;

namespace BoardToolbox
{
    /// <summary>
    /// Interaction logic for ControlListReorder.xaml
    /// </summary>
    public partial class ControlListReorder : BoardBaseControl
    {
        #region Constructor

        public ControlListReorder(BoardReorderContainerControl containerControl)
        {
            InitializeComponent();
            #region create images list
            m_containerControl = containerControl;
            ControlList = containerControl.ControlList;
            // The image table is static and shared; clearing it drops snapshots left by any
            // earlier instance before new ones are added.
            if (ImagesDataStructure.Images != null)
            {
                ImagesDataStructure.Images.Clear();
            }
            else
            {
                ImagesDataStructure.Images = new Hashtable();
            }
            foreach (FrameworkElement el in containerControl.ControlList)
            {
                // Elements with no dropped object get no Tag and no image.
                FrameworkElement el2 = containerControl.GetUserDroppedObject(el);
                if (el2 != null)
                {
                    el2.BringIntoView();

                    Guid id = Guid.NewGuid();
                    // The Guid is stored on the list element el, not on el2, and it is the key the
                    // converter reads back from Tag.
                    el.SetValue(FrameworkElement.TagProperty, id);
                    // Snapshot size follows the container but is at least 200 by 100, so a
                    // 150-wide container still gives a 200-wide image.
                    double width = Math.Max(m_containerControl.ActualWidth, 200);
                    double height = Math.Max(m_containerControl.ActualHeight, 100);
                    // Data grids are not captured directly: a 200 by 100 grid holding a watermark
                    // with the grid's title replaces them, and GenerateImage then snapshots that
                    // grid's first child.
                    if (el2 is DXGridControl)
                    {
                        var grid = new Grid();
                        grid.Width = 200;
                        grid.Height = 100;
                        width = grid.Width;
                        height = grid.Height;
                        var wm = new ToolboxControlWatermark
                            {
                                ControlType = ToolboxControlType.DataView,
                                Text = ((DXGridControl)el2).Title
                            };
                        wm.ctrlText.FontSize = 28;
                        grid.Children.Add(wm);
                        el2 = grid;
                    }
                    ImagesDataStructure.Images.Add(id, InternalUtilities.GenerateImage(el2, (int)width, (int)height));
                }
            }
            #endregion
        }

        #endregion

        #region ControlList
        public ObservableCollection<FrameworkElement> ControlList
        {
            get
            {
                return m_controlList;
            }
            set
            {
                m_controlList = value;
                NotifyPropertyChanged("ControlList");
            }
        }
        #endregion
        private BoardReorderContainerControl m_containerControl;
        private ObservableCollection<FrameworkElement> m_controlList;

        /// <summary>
        /// Moves the selected control one place up in the container's own list.
        /// </summary>
        private void MoveUp_Click(object sender, RoutedEventArgs e)
        {
            int index = lista.SelectedIndex;
            // Index 0 is already at the top and -1 means nothing is selected; both leave the list
            // unchanged.
            if (index > 0)
            {
                ControlList.Move(index, index - 1);
            }
        }


        #region Dispose
        public override void Dispose()
        {
            m_controlList = null;
            ImagesDataStructure.Images.Clear();
            ImagesDataStructure.Images = null;
            base.Dispose();
        }
        #endregion
    }
}
