// Stand-in for DevExpress's WPF grid: walks the visual tree below an element.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.Native
{
    /// <summary>
    /// Walks an element and every element below it in the visual tree, parents before their
    /// children and children in order.
    /// </summary>
    public class VisualTreeEnumerator
    {
        private readonly Stack<DependencyObject> _pending = new Stack<DependencyObject>();

        /// <summary>
        /// Starts a walk at <paramref name="root"/>, which comes first.
        /// </summary>
        public VisualTreeEnumerator(DependencyObject root)
        {
            if (root != null) _pending.Push(root);
        }

        /// <summary>
        /// The element reached by the last MoveNext.
        /// </summary>
        public DependencyObject Current { get; private set; }

        /// <summary>
        /// Moves to the next element; false once every element has been visited.
        /// </summary>
        public bool MoveNext()
        {
            if (_pending.Count == 0)
            {
                Current = null;
                return false;
            }
            Current = _pending.Pop();
            if (Current is Visual || Current is System.Windows.Media.Media3D.Visual3D)
            {
                for (int i = VisualTreeHelper.GetChildrenCount(Current) - 1; i >= 0; i--)
                {
                    _pending.Push(VisualTreeHelper.GetChild(Current, i));
                }
            }
            return true;
        }
    }
}
