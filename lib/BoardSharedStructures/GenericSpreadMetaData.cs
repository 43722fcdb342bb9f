using System;
using System.Collections.Generic;
using System.Linq;

namespace BoardSharedStructures
{
    /// <summary>
    /// Builds the layouts that open from a cell of another layout.
    /// </summary>
    public static class GenericSpreadMetaData
    {
        /// <summary>
        /// A copy of the layout that drills into a cell: the members that identify the cell
        /// become the layout's page selections (replacing a page on the same entity), leave the
        /// column axis, and the rows show the drill entity. With clearDescriptions, the rows of
        /// the copy are replaced by the drill entity alone and shown in the default code or
        /// description mode; otherwise the rows are kept, the drill entity being added when there
        /// are none.
        /// </summary>
        public static Layout ModifyLayoutForDrilldown(List<LayoutEntityByPage> entitiesByPage, Layout baseLayout, int entityDrillBy, bool clearDescriptions)
        {
            if (baseLayout == null)
            {
                return null;
            }
            Layout drillLayout = baseLayout.Clone();
            CoreLayout core = drillLayout.CoreLayout;
            var fixedEntities = new HashSet<int>();
            if (entitiesByPage != null)
            {
                foreach (LayoutEntityByPage page in entitiesByPage)
                {
                    if (page == null || page.EntityIdx == entityDrillBy)
                    {
                        continue;
                    }
                    fixedEntities.Add(page.EntityIdx);
                    var copy = new LayoutEntityByPage
                    {
                        EntityIdx = page.EntityIdx,
                        CurrentElementIdx = page.CurrentElementIdx,
                        CurrentElementDescription = page.CurrentElementDescription,
                        Group = page.Group,
                        IsDrillBy = true,
                    };
                    int existing = core.EntitiesByPage.FindIndex(p => p.EntityIdx == page.EntityIdx);
                    if (existing >= 0)
                    {
                        core.EntitiesByPage[existing] = copy;
                    }
                    else
                    {
                        core.EntitiesByPage.Add(copy);
                    }
                }
            }
            // The drill entity runs down the rows, so it is no page and no column.
            core.EntitiesByPage.RemoveAll(p => p.EntityIdx == entityDrillBy);
            core.ByColIdx.RemoveAll(idx => idx == entityDrillBy || fixedEntities.Contains(idx));
            if (clearDescriptions)
            {
                core.ByRowIdx.Clear();
                core.ByRowIdx.Add(entityDrillBy);
                core.RowShowCodeDesc = CodeDesc.Default;
            }
            else
            {
                core.ByRowIdx.RemoveAll(fixedEntities.Contains);
                if (core.ByRowIdx.Count == 0)
                {
                    core.ByRowIdx.Add(entityDrillBy);
                }
            }
            return drillLayout;
        }
    }
}
