using System;
using System.Linq;
using BoardClientLibrary.DataStructures;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The layout of a time bar's sparkline: a time entity by row and the cube whose values the
    /// sparkline draws.
    /// </summary>
    public class SparklineLayout : Layout
    {
        private DataDictionary m_DataDictionary;
        private EntityElementsListFactory m_ElementsListFactory;

        /// <summary>
        /// Creates an empty sparkline layout; needed to read a stored layout.
        /// </summary>
        public SparklineLayout()
        {
        }

        /// <summary>
        /// Creates an empty sparkline layout on a database.
        /// </summary>
        public SparklineLayout(string databaseName)
            : base(databaseName)
        {
        }

        /// <summary>
        /// Gets or sets the block whose values the sparkline draws.
        /// </summary>
        public Guid ValueCubeId { get; set; }

        /// <summary>
        /// Gives the layout the dictionary of its database and the way to read members, which
        /// <see cref="GetLayoutToExecute"/> needs.
        /// </summary>
        public void SetDDandElementListFactory(DataDictionary dataDictionary, EntityElementsListFactory elementsListFactory)
        {
            m_DataDictionary = dataDictionary;
            m_ElementsListFactory = elementsListFactory;
        }

        /// <summary>
        /// Returns a copy of the layout ready to run: when its row entity is not a time entity
        /// of the dictionary, the first time entity that has members takes its place; when it has
        /// no value block, one is added on the first cube the row entity splits.
        /// </summary>
        public CoreLayout GetLayoutToExecute()
        {
            var layout = Cloner.Clone(CoreLayout);
            if (m_DataDictionary == null)
            {
                return layout;
            }
            var rowEntity = layout.ByRowIdx.Count > 0 ? m_DataDictionary.GetEntity(layout.ByRowIdx[0]) : null;
            if (rowEntity == null || !rowEntity.IsTemporal)
            {
                rowEntity = m_DataDictionary.Entities.Where(e => e.IsTemporal && e.Enabled)
                    .FirstOrDefault(e => m_ElementsListFactory == null
                        || m_ElementsListFactory.Create(e, layout.DatabaseName, string.Empty, SearchOption.AllRecords).Elements.Count > 0);
                if (rowEntity == null)
                {
                    return layout;
                }
                layout.ByRowIdx.Clear();
                layout.ByRowIdx.Add(rowEntity.Idx);
            }
            if (ValueCubeId == Guid.Empty || layout.GetBlockByID(ValueCubeId) == null)
            {
                var splitBy = rowEntity.LessAggregate.Select(e => e.Idx).Concat(new[] { rowEntity.Idx }).ToList();
                var cube = m_DataDictionary.Cubes.FirstOrDefault(c => c.Structure != null && c.Structure.Any(splitBy.Contains));
                if (cube != null)
                {
                    var block = new InfocubeBlock(layout.DatabaseName, cube.Name) { Position = layout.Blocks.Count };
                    layout.AddBlock(block);
                    ValueCubeId = block.ID;
                }
            }
            return layout;
        }
    }
}
