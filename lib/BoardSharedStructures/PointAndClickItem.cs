using System;
using System.Collections.Generic;
using System.Linq;
using BoardUtilities.Globalization;

namespace BoardSharedStructures
{
    /// <summary>
    /// A kind of point-and-click block offered for a layout, as a list shows it.
    /// </summary>
    public class PointAndClickItem
    {
        /// <summary>
        /// Creates an item with its name and settings.
        /// </summary>
        public PointAndClickItem(string name, PointAndClickConfiguration configuration)
        {
            Name = name;
            Configuration = configuration;
        }

        /// <summary>
        /// The name shown for the item.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The settings of the item.
        /// </summary>
        public PointAndClickConfiguration Configuration { get; private set; }

        /// <summary>
        /// The kinds of point-and-click block a layout can take: formula blocks always, formulas
        /// per member when the layout has row entities, formulas kept in a text cube when the
        /// layout has a text cube block, and a new block.
        /// </summary>
        public static List<PointAndClickItem> GetItemsFromLayout(CoreLayout layout)
        {
            var items = new List<PointAndClickItem>
            {
                new PointAndClickItem(Localize.Me("Formula"), new PointAndClickConfiguration(PointAndClickMode.AlgorithmBlock)),
            };
            if (layout != null && layout.ByRowIdx != null && layout.ByRowIdx.Count > 0)
            {
                items.Add(new PointAndClickItem(Localize.Me("Formula by member"), new PointAndClickConfiguration(PointAndClickMode.DeepestEntityLevel)));
            }
            if (layout != null && layout.Blocks != null && layout.Blocks.Values.Any(b => b.IsTextCubeBlock()))
            {
                items.Add(new PointAndClickItem(Localize.Me("Formula in text cube"), new PointAndClickConfiguration(PointAndClickMode.TextCubeBlock)));
            }
            items.Add(new PointAndClickItem(Localize.Me("New block"), new PointAndClickConfiguration(PointAndClickMode.CreateBlock)));
            return items;
        }

        /// <summary>
        /// The item's name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
