// Stand-in for the Infragistics WPF 12.1 Utilities class (visual tree helpers), written from the way
// BoardToolbox calls it.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Infragistics.Windows
{
    /// <summary>
    /// Helpers that search the element tree.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Returns the first element below <paramref name="start"/>, in breadth-first order, that is
        /// of <paramref name="type"/> or derives from it; null when there is none.
        /// </summary>
        /// <param name="start">The element whose descendants are searched; it is not itself a match.</param>
        /// <param name="type">The type looked for.</param>
        /// <param name="searchLogicalTree">True to also follow the logical children of elements, so
        /// that content which is not (yet) part of the visual tree, such as a popup's, is searched.</param>
        public static DependencyObject GetDescendantFromType(DependencyObject start, Type type, bool searchLogicalTree)
        {
            if (start == null || type == null)
            {
                return null;
            }

            var visited = new HashSet<DependencyObject> { start };
            var queue = new Queue<DependencyObject>();
            queue.Enqueue(start);

            while (queue.Count > 0)
            {
                var current = queue.Dequeue();

                foreach (var child in GetChildren(current, searchLogicalTree))
                {
                    if (!visited.Add(child))
                    {
                        continue;
                    }

                    if (type.IsInstanceOfType(child))
                    {
                        return child;
                    }

                    queue.Enqueue(child);
                }
            }

            return null;
        }

        private static IEnumerable<DependencyObject> GetChildren(DependencyObject parent, bool searchLogicalTree)
        {
            if (parent is Visual || parent is Visual3D)
            {
                int count = VisualTreeHelper.GetChildrenCount(parent);

                for (int i = 0; i < count; i++)
                {
                    yield return VisualTreeHelper.GetChild(parent, i);
                }
            }

            if (searchLogicalTree && (parent is FrameworkElement || parent is FrameworkContentElement))
            {
                foreach (var child in LogicalTreeHelper.GetChildren(parent))
                {
                    var element = child as DependencyObject;

                    if (element != null)
                    {
                        yield return element;
                    }
                }
            }
        }
    }
}
