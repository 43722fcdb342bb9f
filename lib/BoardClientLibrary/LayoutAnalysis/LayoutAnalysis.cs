using System;
using System.Collections.Generic;
using System.Linq;
using BoardBaseClasses;
using BoardSharedStructures;

namespace LayoutAnalysis
{
    /// <summary>
    /// Works out, from the data dictionary, how the cells of a layout relate to its cubes.
    /// </summary>
    public static class LayoutAnalysis
    {
        /// <summary>
        /// Analyses every block of a layout. A block is "logic" (its cells are computed, not
        /// stored one to one) when it reads no cube, or when some entity of its cube is not
        /// fixed to one member in each cell: neither by row, by column or by page, nor by a
        /// filter, an ATO tuner or the master selection that picks a single member, nor by an
        /// entity below it that is fixed.
        /// </summary>
        /// <param name="dataDictionary">The dictionary of the layout's database.</param>
        /// <param name="coreLayout">The layout.</param>
        /// <param name="filters">The filters the layout runs under.</param>
        /// <param name="atoTuners">The entities the tuners of an active ATO container fix.</param>
        /// <param name="masterSelection">The master selection the layout runs under.</param>
        public static Dictionary<Guid, LayoutBlockParams> GetLayoutAnalysisAll(DataDictionary dataDictionary, CoreLayout coreLayout, ClientFilters filters, List<int> atoTuners = null, MasterSelection masterSelection = null)
        {
            var result = new Dictionary<Guid, LayoutBlockParams>();
            if (coreLayout == null)
            {
                return result;
            }
            var fixedEntities = new HashSet<int>(coreLayout.AllEntities);
            if (atoTuners != null)
            {
                fixedEntities.UnionWith(atoTuners);
            }
            if (masterSelection != null && masterSelection.EntitiesByPage != null)
            {
                fixedEntities.UnionWith(masterSelection.EntitiesByPage.Where(p => p != null).Select(p => p.EntityIdx));
            }
            if (filters != null)
            {
                foreach (var list in new[] { filters.Selections[coreLayout.DatabaseName], filters.Pages[coreLayout.DatabaseName] })
                {
                    if (list != null)
                    {
                        fixedEntities.UnionWith(list.Where(u => u != null && u.ElementsList.Count == 1).Select(u => u.EntityIdx));
                    }
                }
            }
            // An entity above a fixed one (a month above a fixed day) is fixed too.
            if (dataDictionary != null)
            {
                var pending = new Stack<int>(fixedEntities);
                while (pending.Count > 0)
                {
                    var entity = dataDictionary.GetEntity(pending.Pop());
                    if (entity == null)
                    {
                        continue;
                    }
                    foreach (var parent in entity.MoreAggregate.Where(p => p != null && fixedEntities.Add(p.Idx)))
                    {
                        pending.Push(parent.Idx);
                    }
                }
            }
            foreach (var block in coreLayout.Blocks.Values.Where(b => b != null))
            {
                var cube = CubeOf(dataDictionary, block);
                result[block.ID] = new LayoutBlockParams
                {
                    Logic = cube == null || cube.Structure == null || !cube.Structure.All(fixedEntities.Contains),
                };
            }
            return result;
        }

        /// <summary>
        /// Returns the cubes the blocks of a layout read, once each, in block order.
        /// </summary>
        public static List<Cube> GetLayoutCubes(DataDictionary dataDictionary, CoreLayout coreLayout)
        {
            return coreLayout.Blocks.Values.Where(b => b != null).OrderBy(b => b.Position)
                .Select(b => CubeOf(dataDictionary, b)).Where(c => c != null).Distinct().ToList();
        }

        private static Cube CubeOf(DataDictionary dataDictionary, Block block)
        {
            var cubeBlock = block as InfocubeBlock;
            return cubeBlock == null || dataDictionary == null ? null : dataDictionary.GetCube(cubeBlock.CubeName);
        }
    }
}
