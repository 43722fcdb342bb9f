// Stand-in for DevExpress's WPF grid: the rows a grid shows, their handles, groups and expansion.
using System;
using System.Collections.Generic;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// The row structure of a grid after filtering and sorting: the data rows in display order,
    /// the group rows above them, and which group rows are expanded.
    /// Data rows get the handles 0, 1, 2, ... in display order; group rows get the handles
    /// -1, -2, ... in display order (a group row before the rows it holds). Rows of one group
    /// are the consecutive rows whose group key is the same, so the rows must arrive sorted
    /// with their groups together.
    /// </summary>
    internal sealed class GridRowTree
    {
        /// <summary>
        /// The handle of no row.
        /// </summary>
        internal const int InvalidRowHandle = int.MinValue;

        private sealed class GroupNode
        {
            public int Level;
            public int ParentHandle;
            public int FirstDataHandle;
            public readonly List<int> Children = new List<int>();
            public bool Expanded;
        }

        private readonly int[] _listIndexes;
        private readonly int[] _dataParents;
        private readonly List<GroupNode> _groups = new List<GroupNode>();
        private readonly List<int> _topLevel = new List<int>();
        private readonly int _groupLevelCount;
        private List<int> _visibleRows;

        /// <summary>
        /// Builds the rows from the source indexes of the shown rows in display order, grouping
        /// them by <paramref name="groupKeys"/> (one key per source index for each group level,
        /// outermost first). New group rows are expanded when <paramref name="expandGroups"/>.
        /// </summary>
        public GridRowTree(IList<int> orderedListIndexes, IList<Func<int, string>> groupKeys, bool expandGroups)
        {
            _listIndexes = new int[orderedListIndexes.Count];
            orderedListIndexes.CopyTo(_listIndexes, 0);
            _dataParents = new int[_listIndexes.Length];
            _groupLevelCount = groupKeys.Count;

            var keys = new string[_groupLevelCount][];
            for (int level = 0; level < _groupLevelCount; level++)
            {
                keys[level] = new string[_listIndexes.Length];
                for (int h = 0; h < _listIndexes.Length; h++)
                {
                    keys[level][h] = groupKeys[level](_listIndexes[h]) ?? string.Empty;
                }
            }
            Build(0, _listIndexes.Length, 0, InvalidRowHandle, _topLevel, keys, expandGroups);
        }

        private void Build(int start, int end, int level, int parentHandle, List<int> target, string[][] keys, bool expandGroups)
        {
            if (level == _groupLevelCount)
            {
                for (int h = start; h < end; h++)
                {
                    _dataParents[h] = parentHandle;
                    target.Add(h);
                }
                return;
            }
            int runStart = start;
            while (runStart < end)
            {
                int runEnd = runStart + 1;
                while (runEnd < end && string.Equals(keys[level][runEnd], keys[level][runStart], StringComparison.Ordinal))
                {
                    runEnd++;
                }
                var node = new GroupNode { Level = level, ParentHandle = parentHandle, FirstDataHandle = runStart, Expanded = expandGroups };
                _groups.Add(node);
                int handle = -_groups.Count;
                target.Add(handle);
                Build(runStart, runEnd, level + 1, handle, node.Children, keys, expandGroups);
                runStart = runEnd;
            }
        }

        /// <summary>
        /// The handles of all group rows, in display order.
        /// </summary>
        public IEnumerable<int> GroupRowHandles
        {
            get
            {
                for (int i = 1; i <= _groups.Count; i++) yield return -i;
            }
        }

        /// <summary>
        /// True for the handle of a data row.
        /// </summary>
        public bool IsDataRowHandle(int handle)
        {
            return handle >= 0 && handle < _listIndexes.Length;
        }

        /// <summary>
        /// True for the handle of a group row.
        /// </summary>
        public bool IsGroupRowHandle(int handle)
        {
            return handle < 0 && handle >= -_groups.Count;
        }

        private GroupNode Group(int handle)
        {
            return IsGroupRowHandle(handle) ? _groups[-handle - 1] : null;
        }

        /// <summary>
        /// The source index of a data row, or of the first data row of a group; -1 otherwise.
        /// </summary>
        public int GetListIndex(int handle)
        {
            var group = Group(handle);
            if (group != null) handle = group.FirstDataHandle;
            return IsDataRowHandle(handle) ? _listIndexes[handle] : -1;
        }

        /// <summary>
        /// The group row holding a row; InvalidRowHandle for rows at the top level.
        /// </summary>
        public int GetParentRowHandle(int handle)
        {
            if (IsDataRowHandle(handle)) return _dataParents[handle];
            var group = Group(handle);
            return group != null ? group.ParentHandle : InvalidRowHandle;
        }

        /// <summary>
        /// The number of rows directly inside a group row; 0 for any other row.
        /// </summary>
        public int GetChildRowCount(int handle)
        {
            var group = Group(handle);
            return group != null ? group.Children.Count : 0;
        }

        /// <summary>
        /// The handle of the row at <paramref name="index"/> directly inside a group row.
        /// </summary>
        public int GetChildRowHandle(int handle, int index)
        {
            var group = Group(handle);
            if (group == null || index < 0 || index >= group.Children.Count) return InvalidRowHandle;
            return group.Children[index];
        }

        /// <summary>
        /// The nesting depth of a row: a group row's group level, or the number of group levels
        /// for a data row; -1 for no row.
        /// </summary>
        public int GetRowLevel(int handle)
        {
            var group = Group(handle);
            if (group != null) return group.Level;
            return IsDataRowHandle(handle) ? _groupLevelCount : -1;
        }

        /// <summary>
        /// Whether a group row shows the rows it holds.
        /// </summary>
        public bool IsExpanded(int handle)
        {
            var group = Group(handle);
            return group != null && group.Expanded;
        }

        /// <summary>
        /// Expands or collapses a group row, and with <paramref name="recursive"/> the group rows
        /// inside it.
        /// </summary>
        public void SetExpanded(int handle, bool expanded, bool recursive)
        {
            var group = Group(handle);
            if (group == null) return;
            group.Expanded = expanded;
            _visibleRows = null;
            if (!recursive) return;
            foreach (var child in group.Children)
            {
                SetExpanded(child, expanded, true);
            }
        }

        /// <summary>
        /// Expands or collapses every group row.
        /// </summary>
        public void SetAllExpanded(bool expanded)
        {
            foreach (var group in _groups) group.Expanded = expanded;
            _visibleRows = null;
        }

        /// <summary>
        /// Expands the group rows above a row so that it shows.
        /// </summary>
        public void ExpandParents(int handle)
        {
            for (int parent = GetParentRowHandle(handle); IsGroupRowHandle(parent); parent = GetParentRowHandle(parent))
            {
                if (!Group(parent).Expanded)
                {
                    Group(parent).Expanded = true;
                    _visibleRows = null;
                }
            }
        }

        /// <summary>
        /// The number of rows that show: top-level rows and the rows of expanded groups.
        /// </summary>
        public int VisibleRowCount
        {
            get { return VisibleRows.Count; }
        }

        /// <summary>
        /// The handle of the row shown at <paramref name="visibleIndex"/>; InvalidRowHandle
        /// outside the shown rows.
        /// </summary>
        public int GetRowHandleByVisibleIndex(int visibleIndex)
        {
            var rows = VisibleRows;
            return visibleIndex >= 0 && visibleIndex < rows.Count ? rows[visibleIndex] : InvalidRowHandle;
        }

        private List<int> VisibleRows
        {
            get
            {
                if (_visibleRows == null)
                {
                    _visibleRows = new List<int>();
                    AddVisible(_topLevel);
                }
                return _visibleRows;
            }
        }

        private void AddVisible(List<int> rows)
        {
            foreach (var handle in rows)
            {
                _visibleRows.Add(handle);
                var group = Group(handle);
                if (group != null && group.Expanded) AddVisible(group.Children);
            }
        }
    }
}
