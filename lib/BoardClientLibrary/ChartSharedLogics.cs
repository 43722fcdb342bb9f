using System;
using BoardSharedStructures;

namespace BoardClientLibrary
{
    /// <summary>
    /// Rules of the charts that every chart client follows alike.
    /// </summary>
    public static class ChartSharedLogics
    {
        /// <summary>
        /// The title of a chart:
        /// the description of the master element when a master selection on the layout's database
        /// names an entity that is on neither axis of the layout (the chart then shows that
        /// element's values);
        /// otherwise the layout's title;
        /// with no title, the label of the block shown when the chart shows one block only (the
        /// single block view, or a layout with one value block) and its series are the members of
        /// column entities, so that nothing else names the block;
        /// otherwise no title.
        /// The questions are asked only when needed, in this order, so that each may rely on the
        /// answers before it (the master entity is read only when there is a master selection).
        /// </summary>
        /// <param name="coreLayout">The layout of the chart.</param>
        /// <param name="isSingleBlockView">Whether the chart shows one block chosen by the user.</param>
        /// <param name="block">The block shown: the chosen one, or the first value block.</param>
        /// <param name="hasColumnEntities">Whether the layout has entities by column.</param>
        /// <param name="valueBlocksCount">The number of value blocks of the layout.</param>
        /// <param name="hasMasterSelection">Whether a master selection on the layout's database is applied.</param>
        /// <param name="isMasterEntityOnAxes">Whether the master selection's entity is by row or by column in the layout.</param>
        /// <param name="masterElementDescription">The description of the master selection's element.</param>
        /// <param name="localize">Translates a text kept in the capsule.</param>
        public static string GetChartTitle(CoreLayout coreLayout, bool isSingleBlockView, Block block, bool hasColumnEntities,
            Func<int> valueBlocksCount, Func<bool> hasMasterSelection, Func<bool> isMasterEntityOnAxes,
            Func<string> masterElementDescription, Func<string, string> localize)
        {
            if (hasMasterSelection() && !isMasterEntityOnAxes())
            {
                return masterElementDescription();
            }
            if (!string.IsNullOrEmpty(coreLayout.Title))
            {
                return localize(coreLayout.Title);
            }
            if (block != null && hasColumnEntities && (isSingleBlockView || valueBlocksCount() == 1) && !string.IsNullOrEmpty(block.Label))
            {
                return localize(block.Label);
            }
            return string.Empty;
        }
    }
}
