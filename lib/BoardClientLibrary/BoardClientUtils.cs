using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DocumentReference = ActiproSoftware.Windows.DocumentManagement.DocumentReference;
using BoardBaseClasses;
using BoardServer;
using BoardSharedStructures;
using Block = System.Windows.Documents.Block;
using BoardUtilities;
using Infragistics.Windows.DataPresenter;

namespace BoardClientLibrary
{
    /// <summary>
    /// Helpers of the client: visual tree searches, pixels and images, clipboard, rich-text
    /// conversions, and the screen-level checks the controls share.
    /// </summary>
    public static class BoardClientUtils
    {
        private const int LOGPIXELSX = 88;
        private const int LOGPIXELSY = 90;
        private const int SM_CXSCREEN = 0;
        private const int SM_CYSCREEN = 1;

        private static double s_DpiX;
        private static double s_DpiY;

        /// <summary>
        /// Gets the vertical resolution of the screen in dots per inch (96 when it cannot be
        /// read).
        /// </summary>
        public static double DPI
        {
            get
            {
                ReadDpi();
                return s_DpiY;
            }
        }

        /// <summary>
        /// Maps a virtual key to a character or scan code (user32 MapVirtualKey).
        /// </summary>
        [DllImport("user32.dll")]
        public static extern uint MapVirtualKey(uint uCode, uint uMapType);

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// Loads an image from a path or pack URI; returns null when it cannot be read.
        /// </summary>
        public static ImageSource GetImageFromPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            try
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.EndInit();
                return image;
            }
            catch (IOException)
            {
                return null;
            }
            catch (UriFormatException)
            {
                return null;
            }
            catch (NotSupportedException)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the nearest ancestor of an element (in the visual tree, or the logical tree
        /// where there is no visual parent) that is of the given type, or null.
        /// </summary>
        public static DependencyObject FindParent(DependencyObject element, Type type)
        {
            var parent = GetParent(element);
            while (parent != null && !type.IsInstanceOfType(parent))
            {
                parent = GetParent(parent);
            }
            return parent;
        }

        /// <summary>
        /// Returns the nearest ancestor of an element that has the given name, or null.
        /// </summary>
        public static FrameworkElement FindVisualParent(DependencyObject element, string name)
        {
            var parent = GetParent(element);
            while (parent != null)
            {
                var frameworkElement = parent as FrameworkElement;
                if (frameworkElement != null && frameworkElement.Name == name)
                {
                    return frameworkElement;
                }
                parent = GetParent(parent);
            }
            return null;
        }

        /// <summary>
        /// Returns every descendant of an element, in the visual tree, that is of the given type,
        /// in depth-first order.
        /// </summary>
        public static List<DependencyObject> FindControl(DependencyObject element, Type type)
        {
            var found = new List<DependencyObject>();
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                var count = VisualTreeHelper.GetChildrenCount(element);
                for (int i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(element, i);
                    if (type.IsInstanceOfType(child))
                    {
                        found.Add(child);
                    }
                    found.AddRange(FindControl(child, type));
                }
            }
            return found;
        }

        /// <summary>
        /// Returns where a point of an element falls in another element; the point itself when
        /// the two are not in the same visual tree.
        /// </summary>
        public static Point GetRelativePosition(UIElement element, UIElement relativeTo, Point point)
        {
            try
            {
                return element.TranslatePoint(point, relativeTo);
            }
            catch (InvalidOperationException)
            {
                return point;
            }
        }

        /// <summary>
        /// Converts screen pixels to device-independent units horizontally.
        /// </summary>
        public static double ToWPFXPixels(double pixels)
        {
            ReadDpi();
            return pixels * 96.0 / s_DpiX;
        }

        /// <summary>
        /// Converts a point in device-independent units to screen pixels.
        /// </summary>
        public static Point ToRealPixels(Point point)
        {
            ReadDpi();
            return new Point(point.X * s_DpiX / 96.0, point.Y * s_DpiY / 96.0);
        }

        /// <summary>
        /// Returns the size of the primary screen in pixels.
        /// </summary>
        public static Size GetScreenSizeInRealPixels()
        {
            ReadDpi();
            return new Size(SystemParameters.PrimaryScreenWidth * s_DpiX / 96.0, SystemParameters.PrimaryScreenHeight * s_DpiY / 96.0);
        }

        /// <summary>
        /// Returns an image drawn at the given size.
        /// </summary>
        public static ImageSource CreateResizedImage(ImageSource source, double width, double height)
        {
            var pixelWidth = Math.Max(1, (int)Math.Round(width));
            var pixelHeight = Math.Max(1, (int)Math.Round(height));
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                context.DrawImage(source, new Rect(0, 0, pixelWidth, pixelHeight));
            }
            var bitmap = new RenderTargetBitmap(pixelWidth, pixelHeight, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            bitmap.Freeze();
            return bitmap;
        }

        /// <summary>
        /// Returns a picture of the whole primary screen, as PNG.
        /// </summary>
        public static byte[] CaptureDesktop()
        {
            var width = GetSystemMetrics(SM_CXSCREEN);
            var height = GetSystemMetrics(SM_CYSCREEN);
            using (var bitmap = new System.Drawing.Bitmap(width, height))
            {
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    graphics.CopyFromScreen(0, 0, 0, 0, new System.Drawing.Size(width, height));
                }
                using (var stream = new MemoryStream())
                {
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Returns whether another program holds the file open.
        /// </summary>
        public static bool HasActiveHandles(FileInfo file)
        {
            if (!file.Exists)
            {
                return false;
            }
            try
            {
                using (file.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>
        /// Returns whether an office program is installed on this computer.
        /// </summary>
        public static bool IsInstalled(OfficeApplication application)
        {
            return Type.GetTypeFromProgID(application + ".Application") != null;
        }

        /// <summary>
        /// Returns whether the four corners have the same radius.
        /// </summary>
        public static bool IsUniform(CornerRadius cornerRadius)
        {
            return cornerRadius.TopLeft == cornerRadius.TopRight
                && cornerRadius.TopLeft == cornerRadius.BottomRight
                && cornerRadius.TopLeft == cornerRadius.BottomLeft;
        }

        /// <summary>
        /// Returns the dotted grid brush drawn behind the designers.
        /// </summary>
        public static Brush GetRasterBackground()
        {
            var dot = new GeometryDrawing(Brushes.LightGray, null, new RectangleGeometry(new Rect(0, 0, 1, 1)));
            var brush = new DrawingBrush(dot)
            {
                TileMode = TileMode.Tile,
                Viewport = new Rect(0, 0, 10, 10),
                ViewportUnits = BrushMappingMode.Absolute,
                Viewbox = new Rect(0, 0, 10, 10),
                ViewboxUnits = BrushMappingMode.Absolute,
            };
            brush.Freeze();
            return brush;
        }

        /// <summary>
        /// Puts a copy of the objects on the clipboard, as XAML.
        /// </summary>
        public static void SaveInClipboard(ArrayList objects)
        {
            Clipboard.SetData(DataFormats.Xaml, XamlWriter.Save(objects));
        }

        /// <summary>
        /// Returns new objects read from the XAML on the clipboard, or null when there is none.
        /// </summary>
        public static object GetFromClipboard()
        {
            if (!Clipboard.ContainsData(DataFormats.Xaml))
            {
                return null;
            }
            var xaml = Clipboard.GetData(DataFormats.Xaml) as string;
            return string.IsNullOrEmpty(xaml) ? null : XamlReader.Parse(xaml);
        }

        /// <summary>
        /// Returns the entities that hold a selection in the given database.
        /// </summary>
        public static List<int> GetEntitiesList(string database, GenericSerializableHashtable<string, SortedDictionary<int, List<int>>> selections)
        {
            if (selections == null || database == null || !selections.ContainsKey(database) || selections[database] == null)
            {
                return new List<int>();
            }
            return selections[database].Keys.ToList();
        }

        /// <summary>
        /// Replaces the file references of a cell of a file cube by the file itself, downloaded
        /// from the server: a note becomes its rich-text document, any other file a pointer to
        /// its local copy (with the cube's file extension). For a tooltip only notes are read.
        /// A cell that holds no file reference is left as it is.
        /// </summary>
        public static void DownloadBLOBIfNeeded(BoardDataViewValue value, Layout layout, InfocubeBlock block, bool isToolTip = false)
        {
            var blobs = value == null ? null : value.UnformattedValue as List<BLOBType>;
            if (blobs == null || blobs.Count == 0 || layout == null || block == null)
            {
                return;
            }
            var database = layout.CoreLayout.DatabaseName;
            var cube = block.Cube;
            if (cube == null)
            {
                var dictionary = BoardContext.Current.GetDataDictionary(database);
                cube = dictionary == null ? null : dictionary.GetCube(block.CubeName);
            }
            if (cube != null && cube.DataType == DataTypeEnum.Note)
            {
                using (var content = BoardServerInterface.BoardServerInterface.GetBLOBFile(database, blobs[0]))
                {
                    value.UnformattedValue = FromMemoryStreamToFlowDocString(content);
                }
                return;
            }
            if (isToolTip)
            {
                return;
            }
            var path = ValueToImageSourceConverter.DownloadBlob(blobs[0], database, BoardCapsuleManager.BoardCapsuleManager.TMP_MEDIA_DIRECTORY);
            if (path == null)
            {
                return;
            }
            var extension = cube == null ? null : cube.BLOBExtension;
            if (!string.IsNullOrEmpty(extension))
            {
                var named = path + (extension.StartsWith(".", StringComparison.Ordinal) ? extension : "." + extension);
                File.Copy(path, named, true);
                File.Delete(path);
                path = named;
            }
            value.UnformattedValue = new BLOBPointer { Uri = new Uri(path, UriKind.Absolute) };
        }

        /// <summary>
        /// Asks, when the screen has data entered and not saved, whether to go on and lose it.
        /// Returns true when the caller may go on: no pending data entry, the screen skips the
        /// check, or the user agrees.
        /// </summary>
        public static bool CheckPendingDataEntry(Screen screen)
        {
            if (screen == null || screen.SkipPendingDataEntryCheck || !screen.HasPendingDataEntry)
            {
                return true;
            }
            return ServiceLocator.MessageBoxService.Show(
                "There is data entry not saved on this screen: do you want to go on and lose it?",
                "Data entry", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Replaces, in a text, each "@" followed by the name of an entity with the descriptions
        /// of the members the screen selects in that entity (in the screen's default database).
        /// The given selects and server filters, when there are some, take the place of the
        /// screen's; the members the server filters leave are used first. An entity with no
        /// member selected keeps its "@" name.
        /// </summary>
        public static string ParseSubtitutionString(this string text, Screen screen, ClientFilters selects = null, ServerFilters serverFilters = null)
        {
            if (string.IsNullOrEmpty(text) || screen == null || text.IndexOf('@') < 0)
            {
                return text;
            }
            var database = screen.DefaultDatabase;
            var dictionary = BoardContext.Current.GetDataDictionary(database);
            if (dictionary == null)
            {
                return text;
            }
            var filters = selects ?? screen.Filters;
            var result = text;
            foreach (var entity in dictionary.Entities.OrderByDescending(e => e.Name.Length))
            {
                var token = "@" + entity.Name;
                if (result.IndexOf(token, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    continue;
                }
                var members = SelectedMembers(database, entity.Idx, filters, serverFilters);
                if (members.Count == 0)
                {
                    continue;
                }
                var descriptions = InProcessServer.Current.Execute(database, db =>
                    string.Join(", ", members.Select(m => BoardServerInterface.ServerTranslation.MemberDescription(db, entity.Idx, m))));
                result = System.Text.RegularExpressions.Regex.Replace(result, System.Text.RegularExpressions.Regex.Escape(token), descriptions.Replace("$", "$$"), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
            return result;
        }

        /// <summary>
        /// Returns the document to open for a capsule path of the current host: a path relative
        /// to the server's capsule folder is made full; null when no such capsule exists.
        /// </summary>
        public static DocumentReference GetDocumentReferenceFromCapsulePath(HostDescription host, string capsulePath)
        {
            if (string.IsNullOrWhiteSpace(capsulePath))
            {
                return null;
            }
            var path = capsulePath;
            var root = InProcessServer.Current.CapsulesPath;
            if (!Path.IsPathRooted(path) && !string.IsNullOrEmpty(root))
            {
                path = Path.Combine(root, path);
            }
            if (!File.Exists(path) && File.Exists(path + ".cpsx"))
            {
                path += ".cpsx";
            }
            return File.Exists(path) ? new DocumentReference(new Uri(Path.GetFullPath(path))) : null;
        }

        /// <summary>
        /// Returns where the grid puts its new-record row for a layout's new-row position: fixed
        /// on top, or below the records for the bottom.
        /// </summary>
        public static AddNewRecordLocation? TranslateToInfragisticsValue(NewRowPosition position)
        {
            return position == NewRowPosition.Top ? AddNewRecordLocation.OnTopFixed : AddNewRecordLocation.OnBottom;
        }

        /// <summary>
        /// Blocks the tuners of an ATO container while its screen has data entered and not
        /// saved, and unblocks them once it is saved or undone.
        /// </summary>
        public static void BlockUnBlockTuners(IATOContainer container)
        {
            if (container == null)
            {
                return;
            }
            var designer = container as IBoardPageDesigner;
            var screen = designer != null ? designer.OwnerScreen : BoardContext.Current.CurrentScreen;
            var blocked = screen != null && screen.HasPendingDataEntry;
            foreach (var tuner in container.Tuners.OfType<UIElement>())
            {
                tuner.IsEnabled = !blocked;
            }
        }

        /// <summary>
        /// Turns the ATO mode of a container on or off. It cannot be turned on inside a container
        /// whose ATO mode is on; when it is turned on, the containers inside the given elements
        /// leave ATO mode, as ATO containers do not nest. The container is reset afterwards.
        /// </summary>
        /// <param name="container">The container to switch.</param>
        /// <param name="parentContainer">The ATO container the container sits in, if any.</param>
        /// <param name="elements">The elements whose inner containers leave ATO mode.</param>
        public static void SwitchIsActive(IATOContainer container, IATOContainer parentContainer, List<UIElement> elements)
        {
            if (container == null)
            {
                return;
            }
            var activate = !container.IsActive;
            if (activate && parentContainer != null && !ReferenceEquals(parentContainer, container) && parentContainer.IsActive)
            {
                ServiceLocator.MessageBoxService.Show("This object is inside a container whose ATO is enabled: ATO cannot be enabled here too.", "ATO");
                return;
            }
            SetIsActive(container, activate);
            if (activate && elements != null)
            {
                foreach (var inner in elements.SelectMany(e => FindControl(e, typeof(IATOContainer))).OfType<IATOContainer>().Where(c => !ReferenceEquals(c, container) && c.IsActive))
                {
                    SetIsActive(inner, false);
                    inner.ResetContainer(false);
                }
            }
            container.ResetContainer(true);
        }

        /// <summary>
        /// Returns whether an element sits inside an ATO container (a container or the page
        /// designer) whose ATO mode is on.
        /// </summary>
        public static bool IsInsideActiveATOContainer(DependencyObject element)
        {
            var parent = GetParent(element);
            while (parent != null)
            {
                var container = parent as IATOContainer;
                if (container != null && container.IsActive)
                {
                    return true;
                }
                parent = GetParent(parent);
            }
            return false;
        }

        /// <summary>
        /// Scales the font of a control: the font size of its configuration, when it has one,
        /// otherwise the control's own.
        /// </summary>
        public static void AdjustFont(double ratio, FrameworkElement item)
        {
            if (item == null || ratio <= 0 || double.IsNaN(ratio) || double.IsInfinity(ratio))
            {
                return;
            }
            var configurable = item as IBoardConfigurableControl;
            var configuration = configurable == null ? null : configurable.ConfigurationProperties;
            var fontSize = configuration == null ? null : TypeDescriptor.GetProperties(configuration)["FontSize"];
            if (fontSize != null && !fontSize.IsReadOnly && fontSize.PropertyType == typeof(double))
            {
                fontSize.SetValue(configuration, Math.Max(1, (double)fontSize.GetValue(configuration) * ratio));
                return;
            }
            var control = item as Control;
            if (control != null)
            {
                control.FontSize = Math.Max(1, control.FontSize * ratio);
            }
        }

        /// <summary>
        /// Lays out a container and its objects again at its present size, so that the sizes
        /// read next are those of the present arrangement.
        /// </summary>
        public static void RearrangeScreenObjects(FrameworkElement container)
        {
            if (container == null)
            {
                return;
            }
            var size = new Size(
                double.IsNaN(container.Width) ? container.ActualWidth : container.Width,
                double.IsNaN(container.Height) ? container.ActualHeight : container.Height);
            container.InvalidateMeasure();
            container.Measure(size);
            container.Arrange(new Rect(size));
            container.UpdateLayout();
        }

        /// <summary>
        /// Fits the controls of a screen designed for another screen resolution to this one:
        /// with <see cref="AdjustRatioStrategy.UseScreenDimensions"/> nothing changes, with
        /// <see cref="AdjustRatioStrategy.Resize"/> widths and heights follow their own ratio,
        /// with <see cref="AdjustRatioStrategy.None"/> both follow the smaller ratio, keeping the
        /// proportions.
        /// </summary>
        public static void AdjustRatio(Screen screen, AdjustRatioStrategy strategy)
        {
            if (screen == null || strategy == AdjustRatioStrategy.UseScreenDimensions
                || screen.ScreenResolution.Width <= 0 || screen.ScreenResolution.Height <= 0)
            {
                return;
            }
            var widthRatio = SystemParameters.PrimaryScreenWidth / screen.ScreenResolution.Width;
            var heightRatio = SystemParameters.PrimaryScreenHeight / screen.ScreenResolution.Height;
            if (strategy == AdjustRatioStrategy.None)
            {
                widthRatio = heightRatio = Math.Min(widthRatio, heightRatio);
            }
            AdjustRatioUsingRatio(screen, new Size(widthRatio, heightRatio), strategy);
        }

        /// <summary>
        /// Scales the positions, sizes and fonts of the controls of a screen by a ratio (width and
        /// height) and records it as the ratio applied to the screen.
        /// </summary>
        public static void AdjustRatioUsingRatio(Screen screen, Size ratio, AdjustRatioStrategy strategy)
        {
            if (screen == null || screen.PageDesigner == null || ratio.Width <= 0 || ratio.Height <= 0)
            {
                return;
            }
            foreach (var element in screen.PageDesigner.Children.OfType<FrameworkElement>())
            {
                var left = InkCanvas.GetLeft(element);
                var top = InkCanvas.GetTop(element);
                if (!double.IsNaN(left))
                {
                    InkCanvas.SetLeft(element, left * ratio.Width);
                }
                if (!double.IsNaN(top))
                {
                    InkCanvas.SetTop(element, top * ratio.Height);
                }
                var configurable = element as IBoardConfigurableControl;
                var configuration = configurable == null ? null : configurable.ConfigurationProperties;
                if (configuration != null)
                {
                    configuration.Width = configuration.Width * ratio.Width;
                    configuration.Height = configuration.Height * ratio.Height;
                }
                else
                {
                    element.Width = element.Width * ratio.Width;
                    element.Height = element.Height * ratio.Height;
                }
                AdjustFont(ratio.Height, element);
            }
            screen.ScreenRatioApplied = ratio;
        }

        private static void SetIsActive(IATOContainer container, bool active)
        {
            var property = TypeDescriptor.GetProperties(container)["IsActive"];
            if (property != null && !property.IsReadOnly)
            {
                property.SetValue(container, active);
            }
        }

        /// <summary>
        /// Reads a rich text stored as XAML (or, failing that, as plain text) into a document.
        /// </summary>
        public static FlowDocument FromStringToFlowDoc(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return new FlowDocument();
            }
            if (text.TrimStart().StartsWith("<", StringComparison.Ordinal))
            {
                var document = XamlReader.Parse(text) as FlowDocument;
                if (document != null)
                {
                    return document;
                }
            }
            return new FlowDocument(new Paragraph(new Run(text)));
        }

        /// <summary>
        /// Writes a document as a XAML string (empty for no document).
        /// </summary>
        public static string FromFlowDocToString(FlowDocument document)
        {
            return document == null ? string.Empty : XamlWriter.Save(document);
        }

        /// <summary>
        /// Reads a document from a stored file: XAML, or RTF.
        /// </summary>
        public static FlowDocument FromMemoryStreamToFlowDocString(MemoryStream stream)
        {
            var document = new FlowDocument();
            if (stream == null || stream.Length == 0)
            {
                return document;
            }
            stream.Position = 0;
            var head = new StreamReader(stream, Encoding.UTF8, true, 1024, true).ReadToEnd();
            stream.Position = 0;
            if (head.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal))
            {
                new TextRange(document.ContentStart, document.ContentEnd).Load(stream, DataFormats.Rtf);
                return document;
            }
            return FromStringToFlowDoc(head);
        }

        /// <summary>
        /// Writes a document as HTML: paragraphs, lists, tables, and the bold, italic,
        /// underlined, sized and coloured runs inside them.
        /// </summary>
        public static string FromFlowDocToHTML(FlowDocument document)
        {
            var html = new StringBuilder();
            if (document != null)
            {
                AppendBlocks(html, document.Blocks);
            }
            return html.ToString();
        }

        private static void AppendBlocks(StringBuilder html, IEnumerable<Block> blocks)
        {
            foreach (var block in blocks)
            {
                var paragraph = block as Paragraph;
                var section = block as Section;
                var list = block as List;
                var table = block as Table;
                if (paragraph != null)
                {
                    html.Append("<p").Append(Style(paragraph.TextAlignment)).Append('>');
                    AppendInlines(html, paragraph.Inlines);
                    html.Append("</p>");
                }
                else if (section != null)
                {
                    html.Append("<div>");
                    AppendBlocks(html, section.Blocks);
                    html.Append("</div>");
                }
                else if (list != null)
                {
                    var tag = list.MarkerStyle == TextMarkerStyle.Decimal ? "ol" : "ul";
                    html.Append('<').Append(tag).Append('>');
                    foreach (var item in list.ListItems)
                    {
                        html.Append("<li>");
                        AppendBlocks(html, item.Blocks);
                        html.Append("</li>");
                    }
                    html.Append("</").Append(tag).Append('>');
                }
                else if (table != null)
                {
                    html.Append("<table>");
                    foreach (var row in table.RowGroups.SelectMany(g => g.Rows))
                    {
                        html.Append("<tr>");
                        foreach (var cell in row.Cells)
                        {
                            html.Append("<td>");
                            AppendBlocks(html, cell.Blocks);
                            html.Append("</td>");
                        }
                        html.Append("</tr>");
                    }
                    html.Append("</table>");
                }
            }
        }

        private static void AppendInlines(StringBuilder html, IEnumerable<Inline> inlines)
        {
            foreach (var inline in inlines)
            {
                if (inline is LineBreak)
                {
                    html.Append("<br/>");
                    continue;
                }
                var style = Style(inline);
                html.Append("<span").Append(style).Append('>');
                var run = inline as Run;
                var span = inline as Span;
                if (run != null)
                {
                    html.Append(WebUtility.HtmlEncode(run.Text).Replace("\n", "<br/>"));
                }
                else if (span != null)
                {
                    AppendInlines(html, span.Inlines);
                }
                html.Append("</span>");
            }
        }

        private static string Style(TextAlignment alignment)
        {
            return alignment == TextAlignment.Left ? string.Empty : " style=\"text-align:" + alignment.ToString().ToLowerInvariant() + "\"";
        }

        private static string Style(TextElement element)
        {
            var style = new StringBuilder();
            if (element.FontWeight.ToOpenTypeWeight() >= FontWeights.Bold.ToOpenTypeWeight())
            {
                style.Append("font-weight:bold;");
            }
            if (element.FontStyle == FontStyles.Italic)
            {
                style.Append("font-style:italic;");
            }
            var inline = element as Inline;
            if (inline != null && inline.TextDecorations != null && inline.TextDecorations.Any(d => d.Location == TextDecorationLocation.Underline))
            {
                style.Append("text-decoration:underline;");
            }
            style.Append("font-size:").Append(element.FontSize.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append("px;");
            var color = element.Foreground as SolidColorBrush;
            if (color != null)
            {
                style.AppendFormat("color:#{0:X2}{1:X2}{2:X2};", color.Color.R, color.Color.G, color.Color.B);
            }
            return " style=\"" + style + "\"";
        }

        private static List<int> SelectedMembers(string database, int entityIdx, ClientFilters filters, ServerFilters serverFilters)
        {
            if (serverFilters != null)
            {
                var filter = serverFilters.GetSelectionFilter(database, entityIdx);
                if (filter != null && filter.FilterMode == FiltersTypeEnum.Element && filter.ElementIdxList != null)
                {
                    return filter.ElementIdxList.ToList();
                }
            }
            if (filters == null)
            {
                return new List<int>();
            }
            foreach (var list in new[] { filters.Pages[database], filters.Selections[database] })
            {
                var selection = list == null ? null : list.FirstOrDefault(u => u != null && u.EntityIdx == entityIdx && u.ElementsList.Count > 0);
                if (selection != null)
                {
                    return selection.ElementsList.Select(e => e.ElementIdx).ToList();
                }
            }
            return new List<int>();
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element == null)
            {
                return null;
            }
            DependencyObject parent = null;
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                parent = VisualTreeHelper.GetParent(element);
            }
            if (parent == null)
            {
                var frameworkContent = element as FrameworkContentElement;
                parent = frameworkContent != null ? frameworkContent.Parent : LogicalTreeHelper.GetParent(element);
            }
            return parent;
        }

        private static void ReadDpi()
        {
            if (s_DpiX > 0)
            {
                return;
            }
            s_DpiX = 96;
            s_DpiY = 96;
            try
            {
                var dc = GetDC(IntPtr.Zero);
                if (dc != IntPtr.Zero)
                {
                    var x = GetDeviceCaps(dc, LOGPIXELSX);
                    var y = GetDeviceCaps(dc, LOGPIXELSY);
                    ReleaseDC(IntPtr.Zero, dc);
                    if (x > 0 && y > 0)
                    {
                        s_DpiX = x;
                        s_DpiY = y;
                    }
                }
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
        }

        /// <summary>
        /// Returns the element of the given name among the logical descendants of a panel, searched
        /// depth-first; null when none has that name.
        /// </summary>
        public static FrameworkElement FindControl(this Panel panel, string name)
        {
            return FindNamedDescendant(panel, name);
        }

        private static FrameworkElement FindNamedDescendant(DependencyObject parent, string name)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                var element = child as FrameworkElement;
                if (element != null && element.Name == name)
                {
                    return element;
                }
                var found = FindNamedDescendant(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
