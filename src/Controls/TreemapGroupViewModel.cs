/*
 * Treemap group nodes: a group holds a set of child items and takes its size from a parse function
 * applied to its data view value. The top-level subclass pushes one color down to its
 * TreemapItemViewModel descendants through ItemActionVisitorUtils.ForEachChild.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BoardSharedStructures;
using BoardSilverlightSharedStructures;

namespace BoardToolbox.Controls
{
    public class TreemapGroupViewModel : ITreemapItem, IVisitableItem
    {
        /// <summary>
        /// Because this is a HashSet, membership uses each item's Equals and GetHashCode, so groups
        /// with the same Code collapse into one entry.
        /// </summary>
        private readonly HashSet<ITreemapItem> _children;
        public string Name { get; private set; }
        public double Value
        {
            get
            {
                // Without a parse function the size is 0.
                return ParseNumberFunction == null ? 0 : ParseNumberFunction.Invoke(DataViewValue);
            }
        }

        public HashSet<ITreemapItem> Children
        {
            get { return _children; }
        }

        public IBoardDataViewValue DataViewValue { get; set; }
        public string Code { get; set; }

        public string Tooltip
        {
            // Reading the tooltip dereferences DataViewValue, so that value must be set first.
            get { return Name + "\n" + DataViewValue.GetFormattedValue(); }
        }

        public Func<IBoardDataViewValue, double> ParseNumberFunction { get; set; }

        public TreemapGroupViewModel(string name)
        {
            Name = name;
            _children = new HashSet<ITreemapItem>();
        }

        public override int GetHashCode()
        {
            // Hashes by Code, so Code must be set before the group is hashed or added to a set; a
            // null Code throws here.
            return Code.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var other = obj as TreemapGroupViewModel;
            if (other == null)
            {
                return base.Equals(obj);
            }
            return GetHashCode().Equals(other.GetHashCode());
        }

        public override string ToString()
        {
            return Name;
        }

        public IEnumerable GetChildren()
        {
            return Children;
        }
    }

    public class TreemapTopGroupViewModel : TreemapGroupViewModel
    {
        public TreemapTopGroupViewModel(string name)
            : base(name)
        {
        }

        public void ApplyColorToChildren(string color)
        {
            ItemActionVisitorUtils.ForEachChild<TreemapItemViewModel>(
                this, child => { child.Color = color; });
        }
    }
}
