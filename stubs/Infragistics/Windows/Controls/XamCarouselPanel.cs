// Stand-in for the Infragistics WPF 12.1 XamCarouselPanel, written from the way BoardToolbox calls
// it. It places ItemsPerPage items side by side, starting at the first visible item, and scrolls by
// whole items; a line step past either end goes round to the other, as in a continuous carousel.
// No path, perspective or animation is drawn.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.Windows.Controls
{
    /// <summary>
    /// The items panel of a <see cref="XamCarouselListBox"/>.
    /// </summary>
    public class XamCarouselPanel : Panel, IScrollInfo
    {
        private int m_FirstItem;
        private ScrollViewer m_ScrollOwner;

        /// <summary>
        /// Creates a carousel panel.
        /// </summary>
        public XamCarouselPanel()
        {
            ClipToBounds = true;
        }

        /// <summary>
        /// Runs a carousel command: <see cref="XamCarouselPanelCommands.NavigateToNextItem"/> or
        /// <see cref="XamCarouselPanelCommands.NavigateToPreviousItem"/>.
        /// </summary>
        /// <returns>True when the command is one the panel knows.</returns>
        public bool ExecuteCommand(RoutedCommand command)
        {
            if (command == XamCarouselPanelCommands.NavigateToNextItem)
            {
                SetFirstItem(m_FirstItem + 1);
                return true;
            }

            if (command == XamCarouselPanelCommands.NavigateToPreviousItem)
            {
                SetFirstItem(m_FirstItem - 1);
                return true;
            }

            return false;
        }

        private int ItemsPerPage
        {
            get
            {
                var owner = ItemsControl.GetItemsOwner(this) as XamCarouselListBox;
                return owner != null ? owner.ViewSettings.ItemsPerPage : 1;
            }
        }

        private void SetFirstItem(int index)
        {
            int last = Math.Max(0, InternalChildren.Count - 1);
            int newValue = Math.Max(0, Math.Min(index, last));

            if (newValue != m_FirstItem)
            {
                m_FirstItem = newValue;
                InvalidateArrange();

                if (m_ScrollOwner != null)
                {
                    m_ScrollOwner.InvalidateScrollInfo();
                }
            }
        }

        private void StepFirstItem(int step)
        {
            int count = Math.Max(1, InternalChildren.Count);
            SetFirstItem(((m_FirstItem + step) % count + count) % count);
        }

        /// <summary>
        /// Measures every item in a slot of 1/ItemsPerPage of the width.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            int perPage = ItemsPerPage;
            double slotWidth = double.IsInfinity(availableSize.Width) ? double.PositiveInfinity : availableSize.Width / perPage;
            double widest = 0;
            double tallest = 0;

            foreach (UIElement child in InternalChildren)
            {
                child.Measure(new Size(slotWidth, availableSize.Height));
                widest = Math.Max(widest, child.DesiredSize.Width);
                tallest = Math.Max(tallest, child.DesiredSize.Height);
            }

            if (m_FirstItem > Math.Max(0, InternalChildren.Count - 1))
            {
                m_FirstItem = Math.Max(0, InternalChildren.Count - 1);
            }

            if (m_ScrollOwner != null)
            {
                m_ScrollOwner.InvalidateScrollInfo();
            }

            double width = double.IsInfinity(availableSize.Width) ? widest * perPage : availableSize.Width;
            double height = double.IsInfinity(availableSize.Height) ? tallest : availableSize.Height;

            return new Size(width, height);
        }

        /// <summary>
        /// Places the items from the first visible one on, one per slot; the others lie outside
        /// the panel, which clips them.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            int perPage = ItemsPerPage;
            double slotWidth = finalSize.Width / perPage;

            for (int i = 0; i < InternalChildren.Count; i++)
            {
                int slot = i - m_FirstItem;
                double x = slot >= 0 && slot < perPage ? slot * slotWidth : finalSize.Width;

                InternalChildren[i].Arrange(new Rect(x, 0, slotWidth, finalSize.Height));
            }

            return finalSize;
        }

        #region IScrollInfo

        /// <summary>Whether the panel may scroll vertically (set by the scroll viewer).</summary>
        public bool CanVerticallyScroll { get; set; }

        /// <summary>Whether the panel may scroll horizontally (set by the scroll viewer).</summary>
        public bool CanHorizontallyScroll { get; set; }

        /// <summary>The extent in items: every item can be the first visible one.</summary>
        public double ExtentWidth
        {
            get { return Math.Max(0, InternalChildren.Count - 1) + ViewportWidth; }
        }

        /// <summary>The extent height: one row.</summary>
        public double ExtentHeight
        {
            get { return ExtentWidth; }
        }

        /// <summary>The number of items shown at once.</summary>
        public double ViewportWidth
        {
            get { return ItemsPerPage; }
        }

        /// <summary>The number of items shown at once.</summary>
        public double ViewportHeight
        {
            get { return ViewportWidth; }
        }

        /// <summary>The index of the first visible item.</summary>
        public double HorizontalOffset
        {
            get { return m_FirstItem; }
        }

        /// <summary>The index of the first visible item.</summary>
        public double VerticalOffset
        {
            get { return m_FirstItem; }
        }

        /// <summary>The scroll viewer that hosts the panel.</summary>
        public ScrollViewer ScrollOwner
        {
            get { return m_ScrollOwner; }
            set { m_ScrollOwner = value; }
        }

        /// <summary>Moves back by one item; from the first item, to the last.</summary>
        public void LineUp()
        {
            StepFirstItem(-1);
        }

        /// <summary>Moves forward by one item; from the last item, to the first.</summary>
        public void LineDown()
        {
            StepFirstItem(1);
        }

        /// <summary>Moves back by one item; from the first item, to the last.</summary>
        public void LineLeft()
        {
            StepFirstItem(-1);
        }

        /// <summary>Moves forward by one item; from the last item, to the first.</summary>
        public void LineRight()
        {
            StepFirstItem(1);
        }

        /// <summary>Moves back by one page of items.</summary>
        public void PageUp()
        {
            SetFirstItem(m_FirstItem - ItemsPerPage);
        }

        /// <summary>Moves forward by one page of items.</summary>
        public void PageDown()
        {
            SetFirstItem(m_FirstItem + ItemsPerPage);
        }

        /// <summary>Moves back by one page of items.</summary>
        public void PageLeft()
        {
            PageUp();
        }

        /// <summary>Moves forward by one page of items.</summary>
        public void PageRight()
        {
            PageDown();
        }

        /// <summary>Moves back by one item.</summary>
        public void MouseWheelUp()
        {
            LineUp();
        }

        /// <summary>Moves forward by one item.</summary>
        public void MouseWheelDown()
        {
            LineDown();
        }

        /// <summary>Moves back by one item.</summary>
        public void MouseWheelLeft()
        {
            LineLeft();
        }

        /// <summary>Moves forward by one item.</summary>
        public void MouseWheelRight()
        {
            LineRight();
        }

        /// <summary>Makes the item at <paramref name="offset"/> the first visible one.</summary>
        public void SetHorizontalOffset(double offset)
        {
            SetFirstItem((int)Math.Round(offset));
        }

        /// <summary>Makes the item at <paramref name="offset"/> the first visible one.</summary>
        public void SetVerticalOffset(double offset)
        {
            SetFirstItem((int)Math.Round(offset));
        }

        /// <summary>
        /// Scrolls so that the item holding <paramref name="visual"/> is visible.
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            for (DependencyObject current = visual; current != null && current != this; current = VisualTreeHelper.GetParent(current))
            {
                var element = current as UIElement;
                int index = element != null && VisualTreeHelper.GetParent(element) == this ? InternalChildren.IndexOf(element) : -1;

                if (index >= 0)
                {
                    if (index < m_FirstItem)
                    {
                        SetFirstItem(index);
                    }
                    else if (index >= m_FirstItem + ItemsPerPage)
                    {
                        SetFirstItem(index - ItemsPerPage + 1);
                    }

                    break;
                }
            }

            return rectangle;
        }

        #endregion
    }
}
