using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BoardUtilities.Globalization;
using Microsoft.Win32;

namespace BoardUILibrary
{
    /// <summary>
    /// The dialog in which the user makes a background: a colour of his own, or a picture taken
    /// from a file, stretched over the area or kept whole as an icon. The brush made so far is in
    /// <see cref="TempProperties"/>; the caller applies it when the dialog is closed with
    /// <see cref="OkButton"/>.
    /// </summary>
    public class CustomBackgroundConfigurationWindow : UserControl
    {
        private readonly Button m_OkButton = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_CancelButton = DialogLayout.CreateButton("Cancel", false, true);
        private readonly TabControl m_Tabs = new TabControl();
        /// <summary>
        /// Shows the brush held in m_TempProperties.
        /// </summary>
        private readonly Border m_Preview = new Border { Height = 60, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1), Margin = new Thickness(10, 0, 10, 0) };
        private readonly Slider m_Alpha = ColorSlider();
        private readonly Slider m_Red = ColorSlider();
        private readonly Slider m_Green = ColorSlider();
        private readonly Slider m_Blue = ColorSlider();
        private readonly TextBox m_ImagePath = new TextBox { IsReadOnly = true };
        private readonly TextBox m_IconPath = new TextBox { IsReadOnly = true };
        private readonly ComboBox m_ImageStretch = new ComboBox();
        private readonly TabItem m_ColorTab;
        private readonly TabItem m_ImageTab;
        private readonly TabItem m_IconTab;
        private Brush m_TempProperties;
        /// <summary>
        /// Set while LoadBackground moves the sliders. Without it each slider assignment would
        /// build a brush from half-loaded values and replace the background given to the dialog.
        /// </summary>
        private bool m_IsLoadingColor;

        /// <summary>
        /// Creates the dialog, opened on the given page and starting from the given background.
        /// </summary>
        /// <param name="currentBackground">The background to start from; may be null.</param>
        /// <param name="tab">The page on which the dialog opens.</param>
        public CustomBackgroundConfigurationWindow(Brush currentBackground, BackgroundTabs tab)
            : this(currentBackground, tab, false)
        {
        }

        /// <summary>
        /// Creates the dialog, opened on the given page and starting from the given background.
        /// </summary>
        /// <param name="currentBackground">The background to start from; may be null.</param>
        /// <param name="tab">The page on which the dialog opens.</param>
        /// <param name="onlySelectedTab">Whether the dialog offers only that page.</param>
        public CustomBackgroundConfigurationWindow(Brush currentBackground, BackgroundTabs tab, bool onlySelectedTab)
        {
            m_ColorTab = new TabItem { Header = Localize.Me("Color"), Content = CreateColorPage() };
            m_ImageTab = new TabItem { Header = Localize.Me("Image"), Content = CreateImagePage() };
            m_IconTab = new TabItem { Header = Localize.Me("Icon"), Content = CreateIconPage() };

            TabItem selected;
            switch (tab)
            {
                // Both values open the picture page. Any other value opens the colour page.
                case BackgroundTabs.ImageBackground:
                case BackgroundTabs.BackgroundImage:
                    selected = m_ImageTab;
                    break;
                case BackgroundTabs.IconPicker:
                    selected = m_IconTab;
                    break;
                default:
                    selected = m_ColorTab;
                    break;
            }

            // With onlySelectedTab only one page is added. All three are still built, so
            // LoadBackground can fill their fields.
            if (onlySelectedTab)
            {
                m_Tabs.Items.Add(selected);
            }
            else
            {
                m_Tabs.Items.Add(m_ColorTab);
                m_Tabs.Items.Add(m_ImageTab);
                m_Tabs.Items.Add(m_IconTab);
            }
            m_Tabs.SelectedItem = selected;

            // Must follow the page construction: it sets the sliders, both path boxes and the
            // stretch box, whose items are added in CreateImagePage.
            LoadBackground(currentBackground);

            var content = new DockPanel();
            var previewPanel = new StackPanel();
            previewPanel.Children.Add(DialogLayout.Label("Preview"));
            previewPanel.Children.Add(m_Preview);
            // Docked before the tabs are added, so the tabs, as the last child, fill the space the
            // preview leaves.
            DockPanel.SetDock(previewPanel, Dock.Bottom);
            content.Children.Add(previewPanel);
            content.Children.Add(m_Tabs);

            Content = DialogLayout.Frame(content, m_OkButton, m_CancelButton);
            MinWidth = 380;
        }

        /// <summary>
        /// Confirms the background.
        /// </summary>
        public Button OkButton
        {
            get { return m_OkButton; }
        }

        /// <summary>
        /// Leaves the background as it was.
        /// </summary>
        public Button CancelButton
        {
            get { return m_CancelButton; }
        }

        /// <summary>
        /// The background made so far; null when none has been made.
        /// </summary>
        public Brush TempProperties
        {
            // Null when the dialog started from a null background and nothing has changed since.
            get { return m_TempProperties; }
        }

        private static Slider ColorSlider()
        {
            // 0 to 255 in whole steps, so the byte casts in ColorSlider_ValueChanged never cut or
            // wrap a value.
            return new Slider { Minimum = 0, Maximum = 255, IsSnapToTickEnabled = true, TickFrequency = 1, Margin = new Thickness(0, 0, 0, 4) };
        }

        private UIElement CreateColorPage()
        {
            var page = new StackPanel { Margin = new Thickness(10) };
            AddSlider(page, "Opacity", m_Alpha);
            AddSlider(page, "Red", m_Red);
            AddSlider(page, "Green", m_Green);
            AddSlider(page, "Blue", m_Blue);
            return page;
        }

        private void AddSlider(Panel page, string label, Slider slider)
        {
            page.Children.Add(DialogLayout.Label(label));
            page.Children.Add(slider);
            slider.ValueChanged += ColorSlider_ValueChanged;
        }

        private UIElement CreateImagePage()
        {
            m_ImageStretch.Items.Add(Stretch.Fill);
            m_ImageStretch.Items.Add(Stretch.Uniform);
            m_ImageStretch.Items.Add(Stretch.UniformToFill);
            m_ImageStretch.Items.Add(Stretch.None);
            // Set before SelectionChanged is attached, so choosing the default does not call
            // SetImage.
            m_ImageStretch.SelectedItem = Stretch.Fill;
            // A new stretch rebuilds the brush from the path shown. An empty path changes nothing.
            m_ImageStretch.SelectionChanged += (sender, e) => SetImage(m_ImagePath.Text, (Stretch)m_ImageStretch.SelectedItem);

            var page = new StackPanel { Margin = new Thickness(10) };
            page.Children.Add(DialogLayout.Label("Picture file"));
            // The stretch is read when Browse is clicked, not when the page is built.
            page.Children.Add(PathRow(m_ImagePath, () => BrowseFor(m_ImagePath, (Stretch)m_ImageStretch.SelectedItem)));
            page.Children.Add(DialogLayout.Label("Stretch"));
            page.Children.Add(m_ImageStretch);
            return page;
        }

        private UIElement CreateIconPage()
        {
            var page = new StackPanel { Margin = new Thickness(10) };
            page.Children.Add(DialogLayout.Label("Icon file"));
            // The icon page always uses Uniform, so the picture is kept whole.
            page.Children.Add(PathRow(m_IconPath, () => BrowseFor(m_IconPath, Stretch.Uniform)));
            return page;
        }

        private static UIElement PathRow(TextBox path, Action browse)
        {
            var browseButton = DialogLayout.CreateButton("Browse...", false, false);
            browseButton.Click += (sender, e) => browse();
            var row = new DockPanel();
            DockPanel.SetDock(browseButton, Dock.Right);
            row.Children.Add(browseButton);
            row.Children.Add(path);
            return row;
        }

        private void BrowseFor(TextBox path, Stretch stretch)
        {
            var dialog = new OpenFileDialog
            {
                Filter = Localize.Me("Pictures") + " (*.png;*.jpg;*.jpeg;*.gif;*.bmp)|*.png;*.jpg;*.jpeg;*.gif;*.bmp",
                CheckFileExists = true
            };
            // ShowDialog returns a nullable bool. Cancel and close both leave the path and the
            // background unchanged.
            if (dialog.ShowDialog() != true)
                return;
            path.Text = dialog.FileName;
            SetImage(dialog.FileName, stretch);
        }

        private void SetImage(string fileName, Stretch stretch)
        {
            if (string.IsNullOrEmpty(fileName))
                return;
            var image = new BitmapImage();
            image.BeginInit();
            // OnLoad reads the whole image at EndInit, so the brush does not depend on the file
            // staying readable afterwards.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.UriSource = new Uri(fileName, UriKind.RelativeOrAbsolute);
            image.EndInit();
            SetTempProperties(new ImageBrush(image) { Stretch = stretch });
        }

        private void ColorSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (m_IsLoadingColor)
                return;
            // Each slider change builds a new brush from all four sliders, not only from the one
            // that moved.
            var color = Color.FromArgb((byte)m_Alpha.Value, (byte)m_Red.Value, (byte)m_Green.Value, (byte)m_Blue.Value);
            SetTempProperties(new SolidColorBrush(color));
        }

        private void LoadBackground(Brush background)
        {
            var solid = background as SolidColorBrush;
            // A background that is not a solid colour starts the sliders at opaque white.
            var color = solid != null ? solid.Color : Colors.White;
            m_IsLoadingColor = true;
            m_Alpha.Value = color.A;
            m_Red.Value = color.R;
            m_Green.Value = color.G;
            m_Blue.Value = color.B;
            m_IsLoadingColor = false;

            var image = background as ImageBrush;
            if (image != null)
            {
                var bitmap = image.ImageSource as BitmapImage;
                if (bitmap != null && bitmap.UriSource != null)
                {
                    // Shown on both pages, because one ImageBrush could have come from either.
                    m_ImagePath.Text = bitmap.UriSource.OriginalString;
                    m_IconPath.Text = bitmap.UriSource.OriginalString;
                }
                // This raises SelectionChanged, and SetImage may then replace the brush with a new
                // one built from the path.
                m_ImageStretch.SelectedItem = image.Stretch;
            }

            // Comes last, so the brush given to the dialog is the starting value and preview, not
            // one rebuilt by the stretch selection above.
            SetTempProperties(background);
        }

        private void SetTempProperties(Brush brush)
        {
            m_TempProperties = brush;
            m_Preview.Background = brush;
        }
    }
}
