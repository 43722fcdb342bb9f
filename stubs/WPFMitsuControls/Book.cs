// Stand-in for the WPFMitsuControls Book control, written from the way BoardToolbox calls it. A
// book shows its items as pages, two facing pages per sheet: sheet n shows item 2n on the left and
// item 2n + 1 on the right. CurrentSheetIndex picks the sheet; AnimateToNextPage turns to the next
// one with a short unfolding of the new sheet. No page curl is drawn.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace WPFMitsuControls
{
    /// <summary>
    /// An items control that shows one sheet (two facing pages) of its items at a time.
    /// </summary>
    public class Book : ItemsControl
    {
        /// <summary>Identifies the <see cref="CurrentSheetIndex"/> dependency property.</summary>
        public static readonly DependencyProperty CurrentSheetIndexProperty = DependencyProperty.Register(
            "CurrentSheetIndex", typeof(int), typeof(Book),
            new FrameworkPropertyMetadata(0, OnCurrentSheetIndexChanged, CoerceCurrentSheetIndex));

        static Book()
        {
            var panelTemplate = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(BookSheetPanel)));
            panelTemplate.Seal();
            ItemsPanelProperty.OverrideMetadata(typeof(Book), new FrameworkPropertyMetadata(panelTemplate));
        }

        /// <summary>
        /// The sheet shown, from 0 up to the number of items divided by 2 (the last sheet may hold a
        /// single page, or none after an even number of pages).
        /// </summary>
        public int CurrentSheetIndex
        {
            get { return (int)GetValue(CurrentSheetIndexProperty); }
            set { SetValue(CurrentSheetIndexProperty, value); }
        }

        /// <summary>
        /// Turns to the next sheet, if there is one, unfolding it over <paramref name="duration"/>
        /// milliseconds from its top corner or its bottom corner.
        /// </summary>
        /// <param name="fromTop">True to unfold from the top corner, false from the bottom one.</param>
        /// <param name="duration">The length of the turn, in milliseconds; 0 or less turns at once.</param>
        public void AnimateToNextPage(bool fromTop, int duration)
        {
            int previous = CurrentSheetIndex;
            CurrentSheetIndex = previous + 1;

            if (CurrentSheetIndex == previous || duration <= 0)
            {
                return;
            }

            var panel = SheetPanel;

            if (panel == null)
            {
                return;
            }

            var turn = new ScaleTransform(0, 1);
            panel.RenderTransformOrigin = new Point(0.5, fromTop ? 0 : 1);
            panel.RenderTransform = turn;

            var animation = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromMilliseconds(duration)));
            animation.Completed += (sender, e) => panel.RenderTransform = Transform.Identity;
            turn.BeginAnimation(ScaleTransform.ScaleXProperty, animation);
        }

        /// <summary>Keeps the sheet in range when pages are added or removed.</summary>
        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            CoerceValue(CurrentSheetIndexProperty);
        }

        private static object CoerceCurrentSheetIndex(DependencyObject d, object value)
        {
            var book = (Book)d;
            return Math.Max(0, Math.Min((int)value, book.Items.Count / 2));
        }

        private static void OnCurrentSheetIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = ((Book)d).SheetPanel;

            if (panel != null)
            {
                panel.InvalidateMeasure();
            }
        }

        internal Panel SheetPanel { get; set; }
    }

    /// <summary>
    /// The items panel of a <see cref="Book"/>: the two pages of the current sheet side by side, the
    /// other pages outside its clipped area.
    /// </summary>
    internal class BookSheetPanel : Panel
    {
        public BookSheetPanel()
        {
            ClipToBounds = true;
        }

        private bool IsShown(int index, out int side)
        {
            var owner = ItemsControl.GetItemsOwner(this) as Book;
            int sheet = owner == null ? 0 : owner.CurrentSheetIndex;
            side = index - 2 * sheet;

            return side == 0 || side == 1;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            var owner = ItemsControl.GetItemsOwner(this) as Book;

            if (owner != null)
            {
                owner.SheetPanel = this;
            }

            var pageSize = new Size(double.IsInfinity(availableSize.Width) ? double.PositiveInfinity : availableSize.Width / 2, availableSize.Height);
            double width = 0;
            double height = 0;

            for (int i = 0; i < InternalChildren.Count; i++)
            {
                int side;
                var child = InternalChildren[i];

                if (IsShown(i, out side))
                {
                    child.Measure(pageSize);
                    width = Math.Max(width, child.DesiredSize.Width);
                    height = Math.Max(height, child.DesiredSize.Height);
                }
                else
                {
                    child.Measure(pageSize);
                }
            }

            return new Size(double.IsInfinity(availableSize.Width) ? width * 2 : availableSize.Width, double.IsInfinity(availableSize.Height) ? height : availableSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double pageWidth = finalSize.Width / 2;

            for (int i = 0; i < InternalChildren.Count; i++)
            {
                int side;
                var child = InternalChildren[i];

                // Pages of other sheets are placed just outside the panel, which clips them.
                double x = IsShown(i, out side) ? side * pageWidth : finalSize.Width;
                child.Arrange(new Rect(x, 0, pageWidth, finalSize.Height));
            }

            return finalSize;
        }
    }
}
