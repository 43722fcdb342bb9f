using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BoardSharedStructures;

namespace BoardUtilities
{
    /// <summary>
    /// Helpers shared by the screen controls: walking the controls of a designer, pictures of
    /// controls, copying settings, passwords and hashes, and a few model lookups.
    /// </summary>
    public static class Utils
    {
        private static readonly byte[] PasswordSalt = Encoding.UTF8.GetBytes("BoardUtilities.Utils.Encrypt");

        /// <summary>
        /// A binding that shows an element (a menu item) only while the screens are in design
        /// mode, as <see cref="EditModeState.Current"/> tells.
        /// </summary>
        public static Binding EditModeMenuItemBinding
        {
            get
            {
                return new Binding("IsDesignMode")
                {
                    Source = EditModeState.Current,
                    Converter = new BooleanToVisibilityConverter(),
                    Mode = BindingMode.OneWay
                };
            }
        }

        /// <summary>
        /// Every element of the list and, for containers, every control the user dropped inside them
        /// (unwrapped from the container's tab, tile or panel), depth first.
        /// </summary>
        public static List<UIElement> GetAllChildren(IList elements)
        {
            var result = new List<UIElement>();
            Collect(elements, result, false);
            return result;
        }

        /// <summary>
        /// Like <see cref="GetAllChildren"/>, without the elements that are not printed (collapsed
        /// or marked as not printable) and what they contain.
        /// </summary>
        public static List<UIElement> GetAllChildrenForPrinting(IList elements)
        {
            var result = new List<UIElement>();
            Collect(elements, result, true);
            return result;
        }

        /// <summary>
        /// The containers among the elements and inside them, depth first.
        /// </summary>
        public static List<UIElement> GetAllContainers(this IList elements)
        {
            return GetAllChildren(elements).Where(e => e is IBoardBaseContainerControl).ToList();
        }

        /// <summary>
        /// Copies every public readable property of <paramref name="source"/> that
        /// <paramref name="target"/> has too (same name, writable, compatible type).
        /// </summary>
        public static void ShallowCloneToAnotherObject(object source, object target)
        {
            if (source == null || target == null)
            {
                return;
            }
            var targetProperties = target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetSetMethod() != null)
                .GroupBy(p => p.Name)
                .ToDictionary(g => g.Key, g => g.First());
            foreach (var property in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                PropertyInfo targetProperty;
                if (!property.CanRead || property.GetIndexParameters().Length > 0 || !targetProperties.TryGetValue(property.Name, out targetProperty))
                {
                    continue;
                }
                if (!targetProperty.PropertyType.IsAssignableFrom(property.PropertyType))
                {
                    continue;
                }
                targetProperty.SetValue(target, property.GetValue(source, null), null);
            }
        }

        /// <summary>
        /// The name of the property or field an expression reads ("x => x.Name" gives "Name").
        /// </summary>
        public static string GetName<T>(Expression<Func<T, object>> expression)
        {
            System.Linq.Expressions.Expression body = expression.Body;
            var unary = body as UnaryExpression;
            if (unary != null && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
            {
                body = unary.Operand;
            }
            var member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression does not read a member.", "expression");
            }
            return member.Member.Name;
        }

        /// <summary>
        /// A picture of an element at the given size. With <paramref name="layout"/> the element is
        /// measured and arranged at that size first; without <paramref name="keepBackground"/> the
        /// picture is drawn on white.
        /// </summary>
        public static BitmapSource GetBitmapImageSnapshot(this FrameworkElement element, int width, int height, bool layout = true, bool keepBackground = true, double dpiX = 96, double dpiY = 96)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            width = Math.Max(width, 1);
            height = Math.Max(height, 1);
            if (layout)
            {
                element.Measure(new Size(width, height));
                element.Arrange(new Rect(0, 0, width, height));
                element.UpdateLayout();
            }
            var visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                var area = new Rect(0, 0, width, height);
                if (!keepBackground)
                {
                    context.DrawRectangle(Brushes.White, null, area);
                }
                context.DrawRectangle(new VisualBrush(element) { Stretch = Stretch.None, AlignmentX = AlignmentX.Left, AlignmentY = AlignmentY.Top }, null, area);
            }
            var bitmap = new RenderTargetBitmap((int)Math.Ceiling(width * dpiX / 96), (int)Math.Ceiling(height * dpiY / 96), dpiX, dpiY, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            bitmap.Freeze();
            return bitmap;
        }

        /// <summary>
        /// Saves a picture of an element as a PNG file; with <paramref name="forceGC"/> the memory
        /// the picture used is given back at once.
        /// </summary>
        public static void SaveBitmapImageSnapshot(FrameworkElement element, int width, int height, string path, int dpi = 96, bool forceGC = false)
        {
            var bitmap = GetBitmapImageSnapshot(element, width, height, true, true, dpi, dpi);
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                encoder.Save(stream);
            }
            if (forceGC)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Reads again, from their sources, every binding of an element and of the elements inside
        /// it.
        /// </summary>
        public static void UpdateAllBindings(DependencyObject element)
        {
            if (element == null)
            {
                return;
            }
            var enumerator = element.GetLocalValueEnumerator();
            while (enumerator.MoveNext())
            {
                var expression = BindingOperations.GetBindingExpressionBase(element, enumerator.Current.Property);
                if (expression != null)
                {
                    expression.UpdateTarget();
                }
            }
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
                {
                    UpdateAllBindings(VisualTreeHelper.GetChild(element, i));
                }
            }
        }

        /// <summary>
        /// The screen a layout's first drill-down goes to; empty when it is not a go-to-screen
        /// drill-down.
        /// </summary>
        public static Guid GetDrillScreen(Layout layout)
        {
            if (layout == null || layout.DrillDownActions == null || !layout.DrillDownActions.ContainsKey(0))
            {
                return Guid.Empty;
            }
            var action = layout.DrillDownActions[0] as GotoScreenDrillDownAction;
            return action == null ? Guid.Empty : action.ScreenGuid;
        }

        /// <summary>
        /// How the members are really shown: the entity's own setting for the default mode, the
        /// mode asked for otherwise.
        /// </summary>
        public static DisplayEnum GetRealDisplayMode(CodeDesc mode, Entity entity)
        {
            switch (mode)
            {
                case CodeDesc.Code:
                    return DisplayEnum.Code;
                case CodeDesc.Description:
                case CodeDesc.Desc:
                    return DisplayEnum.Description;
                case CodeDesc.CodeAndDesc:
                case CodeDesc.CodeAndDescription:
                    return DisplayEnum.CodeAndDesc;
                default:
                    return entity == null || entity.CoreEntity == null ? DisplayEnum.Code : entity.CoreEntity.Display;
            }
        }

        /// <summary>
        /// Encrypts a text with a key (AES, key and initial vector derived from the key), as
        /// base 64; the same text and key always give the same result.
        /// </summary>
        public static string Encrypt(string text, string key)
        {
            using (var aes = CreateCipher(key))
            using (var encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(text ?? string.Empty);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        /// <summary>
        /// Decrypts a text encrypted by <see cref="Encrypt"/> with the same key.
        /// </summary>
        public static string Decrypt(string encrypted, string key)
        {
            if (string.IsNullOrEmpty(encrypted))
            {
                return string.Empty;
            }
            using (var aes = CreateCipher(key))
            using (var decryptor = aes.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(encrypted);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        /// <summary>
        /// The hash of a text, salted, with the named algorithm ("SHA1", "SHA256", "MD5", ...),
        /// as base 64.
        /// </summary>
        public static string ComputeHash(string text, string algorithmName, byte[] salt)
        {
            using (var algorithm = HashAlgorithm.Create(algorithmName ?? "SHA256") ?? SHA256.Create())
            {
                byte[] textBytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
                byte[] saltBytes = salt ?? new byte[0];
                byte[] input = new byte[textBytes.Length + saltBytes.Length];
                Buffer.BlockCopy(textBytes, 0, input, 0, textBytes.Length);
                Buffer.BlockCopy(saltBytes, 0, input, textBytes.Length, saltBytes.Length);
                return Convert.ToBase64String(algorithm.ComputeHash(input));
            }
        }

        /// <summary>
        /// Turns a file path into an address a browser opens: a rooted path (or one under
        /// <paramref name="basePath"/>) becomes a file address; web addresses and anything else
        /// are returned as they are.
        /// </summary>
        public static string ParseFilePath(string text, string basePath)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return text;
            }
            string trimmed = text.Trim();
            Uri absolute;
            if (Uri.TryCreate(trimmed, UriKind.Absolute, out absolute) && !absolute.IsFile)
            {
                return trimmed;
            }
            try
            {
                if (Path.IsPathRooted(trimmed))
                {
                    return new Uri(Path.GetFullPath(trimmed)).AbsoluteUri;
                }
                if (!string.IsNullOrEmpty(basePath))
                {
                    return new Uri(Path.GetFullPath(Path.Combine(basePath, trimmed))).AbsoluteUri;
                }
            }
            catch (ArgumentException)
            {
            }
            catch (NotSupportedException)
            {
            }
            return trimmed;
        }

        private static void Collect(IList elements, List<UIElement> result, bool forPrinting)
        {
            if (elements == null)
            {
                return;
            }
            foreach (var element in elements.OfType<UIElement>())
            {
                if (forPrinting && (element is INotPrintable || element.Visibility == Visibility.Collapsed))
                {
                    continue;
                }
                if (result.Contains(element))
                {
                    continue;
                }
                result.Add(element);
                var container = element as IBoardBaseContainerControl;
                if (container != null)
                {
                    Collect(container.GetControlList().OfType<FrameworkElement>().Select(container.GetUserDroppedObject).Where(x => x != null).ToList(), result, forPrinting);
                }
            }
        }

        private static Aes CreateCipher(string key)
        {
            var aes = Aes.Create();
            using (var derive = new Rfc2898DeriveBytes(key ?? string.Empty, PasswordSalt, 1000))
            {
                aes.Key = derive.GetBytes(32);
                aes.IV = derive.GetBytes(16);
            }
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }
    }
}
