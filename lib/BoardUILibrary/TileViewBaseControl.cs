using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using BoardUtilities;

namespace BoardUILibrary
{
    /// <summary>
    /// Shows controls as tiles of the same size, side by side and wrapping to new rows, each with
    /// a header and a button that asks to close it. One tile at a time can be maximized over the
    /// others; a slide show moves from tile to tile. The tiles are the
    /// <see cref="TileViewElement"/>s of <see cref="ItemsSource"/>.
    /// </summary>
    public class TileViewBaseControl : ItemsControl, IDisposable
    {
        /// <summary>
        /// Raised, from the tile, when the user clicks the close button of a tile.
        /// </summary>
        public static readonly RoutedEvent CloseTabEvent =
            EventManager.RegisterRoutedEvent("CloseTab", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TileViewBaseControl));

        /// <summary>
        /// The width of every tile.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register("ItemWidth", typeof(double), typeof(TileViewBaseControl), new PropertyMetadata(200.0, OnItemSizeChanged));

        /// <summary>
        /// The height of the content of every tile, below its header.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register("ItemHeight", typeof(double), typeof(TileViewBaseControl), new PropertyMetadata(150.0, OnItemSizeChanged));

        private const double TileMargin = 7.5;

        private ScrollViewer m_ScrollViewer;
        private TileViewElement m_SelectedTileViewElement;
        private bool m_IsMaximized;
        private ScrollBarVisibility m_ScrollBarVisibilityBeforeImage;

        /// <summary>
        /// Creates an empty tile view.
        /// </summary>
        public TileViewBaseControl()
        {
            var panel = new FrameworkElementFactory(typeof(WrapPanel));
            panel.SetValue(WrapPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(panel);

            var scrollViewer = new FrameworkElementFactory(typeof(ScrollViewer), "PART_ScrollViewer");
            scrollViewer.SetValue(ScrollViewer.VerticalScrollBarVisibilityProperty, ScrollBarVisibility.Auto);
            scrollViewer.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
            scrollViewer.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            Template = new ControlTemplate(typeof(TileViewBaseControl)) { VisualTree = scrollViewer };
        }

        /// <summary>
        /// Raised when the user clicks the close button of a tile; the tile is the original source.
        /// </summary>
        public event RoutedEventHandler CloseTab
        {
            add { AddHandler(CloseTabEvent, value); }
            remove { RemoveHandler(CloseTabEvent, value); }
        }

        /// <summary>
        /// The tiles shown.
        /// </summary>
        public new IList ItemsSource
        {
            get { return base.ItemsSource as IList; }
            set { base.ItemsSource = value; }
        }

        /// <summary>
        /// The width of every tile.
        /// </summary>
        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        /// <summary>
        /// The height of the content of every tile, below its header.
        /// </summary>
        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        /// <summary>
        /// The tile that is maximized, or was last brought forward; null when there is none.
        /// </summary>
        public TileViewElement SelectedTileViewElement
        {
            get { return m_SelectedTileViewElement; }
        }

        /// <summary>
        /// Finds the scroll viewer of the template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            m_ScrollViewer = GetTemplateChild("PART_ScrollViewer") as ScrollViewer;
        }

        /// <summary>
        /// Sizes a tile and gives it a header with a close button.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var tile = element as TileViewElement;
            if (tile == null)
                return;

            tile.HeaderTemplate = CreateHeaderTemplate();
            tile.Margin = new Thickness(TileMargin);
            SizeTile(tile);
        }

        /// <summary>
        /// Brings forward the tile that shows the given control: it becomes the selected tile, is
        /// maximized in its stead when a tile is maximized, and is scrolled into view.
        /// </summary>
        public void ActivateControl(FrameworkElement control)
        {
            var tile = Tiles().FirstOrDefault(t => t.Content == control || t == control);
            if (tile == null)
                return;

            if (m_IsMaximized)
                Maximize(tile);
            else
                m_SelectedTileViewElement = tile;
            tile.BringIntoView();
        }

        /// <summary>
        /// Shows the given tile alone, over the whole tile view.
        /// </summary>
        public void Maximize(TileViewElement tile)
        {
            if (tile == null)
                return;
            m_IsMaximized = true;
            m_SelectedTileViewElement = tile;
            foreach (var other in Tiles())
                SizeTile(other);
        }

        /// <summary>
        /// Shows all the tiles again at their usual size.
        /// </summary>
        public void Minimize()
        {
            m_IsMaximized = false;
            m_SelectedTileViewElement = null;
            foreach (var tile in Tiles())
                SizeTile(tile);
        }

        /// <summary>
        /// Moves the slide show on: the tile after the selected one (the first after the last)
        /// becomes the selected tile, maximized when a tile is maximized.
        /// </summary>
        public void MoveNext()
        {
            var tiles = Tiles().ToList();
            if (tiles.Count == 0)
                return;

            int index = m_SelectedTileViewElement == null ? -1 : tiles.IndexOf(m_SelectedTileViewElement);
            var next = tiles[(index + 1) % tiles.Count];
            if (m_IsMaximized)
                Maximize(next);
            else
                m_SelectedTileViewElement = next;
            next.BringIntoView();
        }

        /// <summary>
        /// Gets the controls of the tiles ready to be printed.
        /// </summary>
        public void InitializeContentForPrinting()
        {
            foreach (var tile in Tiles())
            {
                var printable = tile.Content as IBoardInitializeForPrinting;
                if (printable != null)
                    printable.InitializeContentForPrinting();
            }
        }

        /// <summary>
        /// Gets the tile view ready to be captured as an image: every tile shown, none hidden
        /// behind a scroll bar. <see cref="GenerateImageCompleted"/> puts it back.
        /// </summary>
        /// <returns>The element to measure and capture.</returns>
        public FrameworkElement PrepareGenerateImage()
        {
            if (m_ScrollViewer != null)
            {
                m_ScrollBarVisibilityBeforeImage = m_ScrollViewer.VerticalScrollBarVisibility;
                m_ScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
            return this;
        }

        /// <summary>
        /// Puts the tile view back as it was before <see cref="PrepareGenerateImage"/>.
        /// </summary>
        public void GenerateImageCompleted()
        {
            if (m_ScrollViewer != null)
                m_ScrollViewer.VerticalScrollBarVisibility = m_ScrollBarVisibilityBeforeImage;
        }

        /// <summary>
        /// Lets go of the tiles.
        /// </summary>
        public void Dispose()
        {
            m_SelectedTileViewElement = null;
            m_IsMaximized = false;
            BindingOperations.ClearBinding(this, ItemsControl.ItemsSourceProperty);
            base.ItemsSource = null;
        }

        private IEnumerable<TileViewElement> Tiles()
        {
            return Items.OfType<TileViewElement>();
        }

        private void SizeTile(TileViewElement tile)
        {
            if (m_IsMaximized)
            {
                bool isSelected = tile == m_SelectedTileViewElement;
                tile.Visibility = isSelected ? Visibility.Visible : Visibility.Collapsed;
                if (isSelected)
                {
                    tile.Width = Math.Max(0, ActualWidth - 2 * TileMargin - SystemParameters.VerticalScrollBarWidth);
                    tile.Height = double.NaN;
                    SetContentHeight(tile, Math.Max(0, ActualHeight - 2 * TileMargin - 30));
                }
                return;
            }

            tile.Visibility = Visibility.Visible;
            tile.Width = ItemWidth > 0 ? ItemWidth : double.NaN;
            tile.Height = double.NaN;
            SetContentHeight(tile, ItemHeight);
        }

        private static void SetContentHeight(TileViewElement tile, double height)
        {
            var content = tile.Content as FrameworkElement;
            if (content != null)
                content.Height = height > 0 ? height : double.NaN;
        }

        private static void OnItemSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var view = (TileViewBaseControl)d;
            foreach (var tile in view.Tiles())
                view.SizeTile(tile);
        }

        private DataTemplate CreateHeaderTemplate()
        {
            var title = new FrameworkElementFactory(typeof(TextBlock));
            title.SetBinding(TextBlock.TextProperty, new Binding());
            title.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);

            var close = new FrameworkElementFactory(typeof(Button));
            close.SetValue(ContentControl.ContentProperty, "x");
            close.SetValue(Control.PaddingProperty, new Thickness(4, 0, 4, 0));
            close.SetValue(DockPanel.DockProperty, Dock.Right);
            close.SetValue(Control.BackgroundProperty, Brushes.Transparent);
            close.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(CloseButton_Click));

            var header = new FrameworkElementFactory(typeof(DockPanel));
            header.SetValue(DockPanel.LastChildFillProperty, true);
            header.AppendChild(close);
            header.AppendChild(title);
            return new DataTemplate { VisualTree = header };
        }

        private static void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            DependencyObject current = sender as DependencyObject;
            while (current != null && !(current is TileViewElement))
                current = VisualTreeHelper.GetParent(current);

            var tile = current as TileViewElement;
            if (tile != null)
                tile.RaiseEvent(new RoutedEventArgs(CloseTabEvent, tile));
        }
    }
}
