using System;
using System.Collections.Generic;
using BoardSilverlightSharedStructures;

namespace BoardSharedStructures
{
    /// <summary>
    /// Runs an action on the descendants of a visitable item.
    /// </summary>
    public static class ItemActionVisitorUtils
    {
        /// <summary>
        /// Calls the action on every descendant of the item that is a T, going down through the
        /// children that are visitable items themselves. The item itself is not visited.
        /// </summary>
        public static void ForEachChild<T>(this IVisitableItem item, Action<T> action) where T : class
        {
            if (item == null || action == null)
            {
                return;
            }
            var visited = new HashSet<object>();
            var pending = new Stack<IVisitableItem>();
            visited.Add(item);
            pending.Push(item);
            while (pending.Count > 0)
            {
                IVisitableItem current = pending.Pop();
                var children = current.GetChildren();
                if (children == null)
                {
                    continue;
                }
                var nested = new List<IVisitableItem>();
                foreach (object child in children)
                {
                    if (child == null || !visited.Add(child))
                    {
                        continue;
                    }
                    T typed = child as T;
                    if (typed != null)
                    {
                        action(typed);
                    }
                    var visitable = child as IVisitableItem;
                    if (visitable != null)
                    {
                        nested.Add(visitable);
                    }
                }
                // Children are visited in their order: the last pushed is taken first.
                for (int i = nested.Count - 1; i >= 0; i--)
                {
                    pending.Push(nested[i]);
                }
            }
        }
    }
}
