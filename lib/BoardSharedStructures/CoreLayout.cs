using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BoardBaseClasses;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The definition of a layout as the server runs it: the database, the entities by row, by
    /// column and by page, the blocks (columns) and the options of the grid it produces.
    /// </summary>
    [Serializable]
    public class CoreLayout
    {
        /// <summary>
        /// Creates an empty layout.
        /// </summary>
        public CoreLayout()
        {
            ByRowIdx = new IntList();
            ByColIdx = new IntList();
            EntitiesByPage = new LayoutEntityByPageList();
            Blocks = new BlockSortedList();
            References = new LayoutSelectionList();
            Selections = new LayoutSelectionList();
            Sort = new LayoutSort();
            Align = AlignDirection.Horizontal;
            TotalsAlign = HorizontalAlign.Left;
            RowShowCodeDesc = CodeDesc.Default;
        }

        /// <summary>
        /// The database the layout runs on.
        /// </summary>
        public string DatabaseName { get; set; }

        /// <summary>
        /// The title of the layout.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The entities down the rows, from the outermost to the innermost.
        /// </summary>
        public IntList ByRowIdx { get; set; }

        /// <summary>
        /// The entities across the columns, from the outermost to the innermost.
        /// </summary>
        public IntList ByColIdx { get; set; }

        /// <summary>
        /// The entities the layout is restricted to one member of.
        /// </summary>
        public LayoutEntityByPageList EntitiesByPage { get; set; }

        /// <summary>
        /// The selects the layout itself applies on its database, on top of the screen's. A list
        /// set from elsewhere is copied into a <see cref="LayoutSelectionList"/>.
        /// </summary>
        public List<UserSelection> Selections
        {
            get { return m_Selections; }
            set { m_Selections = value == null ? null : value as LayoutSelectionList ?? new LayoutSelectionList(value); }
        }
        private LayoutSelectionList m_Selections;

        /// <summary>
        /// The selections a drill-through from the layout carries, on top of the row drilled
        /// from.
        /// </summary>
        public LayoutSelectionList References { get; set; }

        /// <summary>
        /// The blocks, by identifier.
        /// </summary>
        public BlockSortedList Blocks { get; set; }

        /// <summary>
        /// The entities by row and then by column, with where each sits.
        /// </summary>
        [XmlIgnore]
        public List<LayoutEntity> Entities
        {
            get
            {
                var list = ByRowIdx.Select(e => new LayoutEntity(e, EntityAxis.Row)).ToList();
                list.AddRange(ByColIdx.Select(e => new LayoutEntity(e, EntityAxis.Column)));
                return list;
            }
        }

        /// <summary>
        /// Every entity of the layout once: by row, by column, then by page.
        /// </summary>
        [XmlIgnore]
        public List<int> AllEntities
        {
            get { return ByRowIdx.Concat(ByColIdx).Concat(EntitiesByPage.Select(p => p.EntityIdx)).Distinct().ToList(); }
        }

        /// <summary>
        /// Whether the blocks are laid out across (horizontal) or down (vertical).
        /// </summary>
        public AlignDirection Align { get; set; }

        /// <summary>
        /// Where row totals are placed.
        /// </summary>
        public HorizontalAlign TotalsAlign { get; set; }

        /// <summary>
        /// Totals come after their detail rows instead of before.
        /// </summary>
        public bool DownTotal { get; set; }

        /// <summary>
        /// The layout shows row totals.
        /// </summary>
        public bool RowTotals { get; set; }

        /// <summary>
        /// Group rows start collapsed.
        /// </summary>
        public bool CollapseGrouping { get; set; }

        /// <summary>
        /// All column members are shown, including those without data.
        /// </summary>
        public bool ColShowAll { get; set; }

        /// <summary>
        /// Blocks computed by the server's logic may still be edited.
        /// </summary>
        public bool AllowLogicChanges { get; set; }

        /// <summary>
        /// Cube versions are aligned when data is entered.
        /// </summary>
        public bool AutoAlignCubeVersions { get; set; }

        /// <summary>
        /// How the row members are shown: code, description or both.
        /// </summary>
        public CodeDesc RowShowCodeDesc { get; set; }

        /// <summary>
        /// How the rows are sorted.
        /// </summary>
        public LayoutSort Sort { get; set; }

        /// <summary>
        /// The block with the given identifier, or null.
        /// </summary>
        public Block GetBlockByID(Guid id)
        {
            Block block;
            return Blocks != null && Blocks.TryGetValue(id, out block) ? block : null;
        }

        /// <summary>
        /// The block at the given position, or null.
        /// </summary>
        public Block GetBlockByPos(int position)
        {
            return Blocks == null ? null : Blocks.Values.FirstOrDefault(b => b.Position == position);
        }

        /// <summary>
        /// The block with the given letter (case ignored), or null.
        /// </summary>
        public Block GetBlockByLetter(string letter)
        {
            if (Blocks == null || string.IsNullOrEmpty(letter))
            {
                return null;
            }
            return Blocks.Values.FirstOrDefault(b => string.Equals(b.Letter, letter.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Puts an entity on the rows, after the row entities already there; an entity that is
        /// already on the rows is not added twice.
        /// </summary>
        public void AddEntityByRow(int entityIdx)
        {
            if (!ByRowIdx.Contains(entityIdx))
            {
                ByRowIdx.Add(entityIdx);
            }
        }

        /// <summary>
        /// Adds a block; it takes the layout's database when it names none. A block with the same
        /// identifier is replaced.
        /// </summary>
        public void AddBlock(Block block)
        {
            if (block == null)
            {
                throw new ArgumentNullException("block");
            }
            if (string.IsNullOrEmpty(block.DatabaseName))
            {
                block.DatabaseName = DatabaseName;
            }
            Blocks[block.ID] = block;
        }

        /// <summary>
        /// The first column of a result that belongs to the given block, or -1.
        /// </summary>
        public int GetColumnPositionInResult(Guid blockId, LayoutResponse result)
        {
            if (result == null || result.SpreadColAttributes == null)
            {
                return -1;
            }
            for (int i = 0; i < result.SpreadColAttributes.Length; i++)
            {
                var attribute = result.SpreadColAttributes[i];
                if (attribute != null && attribute.BlockID == blockId)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The row entities whose groups the grid flattens into columns, with their names: none
        /// unless the properties ask to flatten groups; every row level when the flatten level is
        /// 0, otherwise the innermost levels up to the flatten level. The innermost level comes
        /// first.
        /// </summary>
        public Dictionary<int, string> GetEntitiesToFlatten(IDataViewConfigurationProperties properties, DataDictionary dataDictionary)
        {
            var output = new Dictionary<int, string>();
            if (properties == null || dataDictionary == null || !properties.FlattenGroups)
            {
                return output;
            }
            int levelCount = properties.FlattenLevel == 0 ? ByRowIdx.Count - 1 : Math.Min(properties.FlattenLevel, ByRowIdx.Count - 1);
            for (int i = ByRowIdx.Count - 1; i >= 0; i--)
            {
                int entityIdx = ByRowIdx[i];
                if (dataDictionary.Entities.ContainsKey(entityIdx) && !output.ContainsKey(entityIdx))
                {
                    output.Add(entityIdx, (dataDictionary.Entities[entityIdx].Extended ?? string.Empty).Trim());
                }
                if (levelCount == 0)
                {
                    break;
                }
                levelCount -= 1;
            }
            return output;
        }

        /// <summary>
        /// A copy of the layout restricted to the row chosen in the screen's master control, when
        /// there is one on the same database and the layout is not the master itself. The master's
        /// members are added as pages of entities the layout does not already show by row or
        /// column; when <paramref name="replacePages"/> is set they replace pages on the same
        /// entities. The filters are those of the screen; they are not changed.
        /// </summary>
        public static CoreLayout ModifyLayoutForMasterSelection(Guid controlID, MasterSelection masterSelection, CoreLayout layout, string databaseName, ClientFilters filters, bool replacePages)
        {
            if (layout == null || masterSelection == null || masterSelection.EntitiesByPage == null || masterSelection.EntitiesByPage.Count == 0
                || masterSelection.MasterControlID == controlID
                || !string.Equals(masterSelection.Database, databaseName, StringComparison.OrdinalIgnoreCase))
            {
                return layout;
            }
            CoreLayout copy = Cloner.Clone(layout);
            foreach (var page in masterSelection.EntitiesByPage)
            {
                if (copy.ByRowIdx.Contains(page.EntityIdx) || copy.ByColIdx.Contains(page.EntityIdx))
                {
                    continue;
                }
                int existing = copy.EntitiesByPage.FindIndex(p => p.EntityIdx == page.EntityIdx);
                if (existing >= 0 && !replacePages)
                {
                    continue;
                }
                var masterPage = new LayoutEntityByPage
                {
                    EntityIdx = page.EntityIdx,
                    CurrentElementIdx = page.CurrentElementIdx,
                    CurrentElementDescription = page.CurrentElementDescription,
                    Group = EntityGroup.Master
                };
                if (existing >= 0)
                {
                    copy.EntitiesByPage[existing] = masterPage;
                }
                else
                {
                    copy.EntitiesByPage.Add(masterPage);
                }
            }
            return copy;
        }

        /// <summary>
        /// A copy of the layout restricted to the members set on the tuners of an active ATO
        /// container: each set tuner on the layout's database whose entity is not by row or column
        /// becomes a page, replacing a page on the same entity. The layout itself is returned when
        /// there is no active container or no tuner applies.
        /// </summary>
        public static CoreLayout ModifyLayoutForATOTuners(CoreLayout layout, IATOContainer container)
        {
            if (layout == null || container == null || !container.IsActive || container.Tuners == null)
            {
                return layout;
            }
            var tuners = container.Tuners
                .Where(t => t != null && t.IsSet && t.SelectedEntity != null && t.SelectedElement != null
                    && string.Equals(t.DataBaseName, layout.DatabaseName, StringComparison.OrdinalIgnoreCase)
                    && !layout.ByRowIdx.Contains(t.SelectedEntity.Idx) && !layout.ByColIdx.Contains(t.SelectedEntity.Idx))
                .ToList();
            if (tuners.Count == 0)
            {
                return layout;
            }
            CoreLayout copy = Cloner.Clone(layout);
            foreach (var tuner in tuners)
            {
                copy.EntitiesByPage.RemoveAll(p => p.EntityIdx == tuner.SelectedEntity.Idx);
                copy.EntitiesByPage.Add(new LayoutEntityByPage
                {
                    EntityIdx = tuner.SelectedEntity.Idx,
                    CurrentElementIdx = tuner.SelectedElement.Idx,
                    CurrentElementDescription = tuner.SelectedElement.Description,
                    Group = EntityGroup.Tuner
                });
            }
            return copy;
        }
    }
}
