// Stand-in for Telerik UI for WPF: the element tree helpers (ChildrenOfType, ParentOfType,
// FindChildByType).
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Walks the visual tree below or above an element.
    /// </summary>
    public static class ElementTreeExtensions
    {
        /// <summary>
        /// Every element of type T below the element in the visual tree, depth first, in child
        /// order. The element itself is not included.
        /// </summary>
        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null)
            {
                yield break;
            }

            var pending = new Stack<DependencyObject>();
            PushChildren(element, pending);
            while (pending.Count > 0)
            {
                var current = pending.Pop();
                var match = current as T;
                if (match != null)
                {
                    yield return match;
                }

                PushChildren(current, pending);
            }
        }

        /// <summary>
        /// The first element of type T below the element, or null.
        /// </summary>
        public static T FindChildByType<T>(this DependencyObject element) where T : DependencyObject
        {
            foreach (var child in element.ChildrenOfType<T>())
            {
                return child;
            }

            return null;
        }

        /// <summary>
        /// The nearest element of type T above the element (visual parents first, logical parents
        /// where there is no visual one), or null.
        /// </summary>
        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            var current = GetParent(element);
            while (current != null)
            {
                var match = current as T;
                if (match != null)
                {
                    return match;
                }

                current = GetParent(current);
            }

            return null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element == null)
            {
                return null;
            }

            if (element is Visual || element is Visual3D)
            {
                var parent = VisualTreeHelper.GetParent(element);
                if (parent != null)
                {
                    return parent;
                }
            }

            return LogicalTreeHelper.GetParent(element);
        }

        private static void PushChildren(DependencyObject element, Stack<DependencyObject> pending)
        {
            if (!(element is Visual || element is Visual3D))
            {
                return;
            }

            // Pushed in reverse so that the first child is visited first.
            for (var i = VisualTreeHelper.GetChildrenCount(element) - 1; i >= 0; i--)
            {
                pending.Push(VisualTreeHelper.GetChild(element, i));
            }
        }
    }
}
