using System;
using System.Collections;
using BoardSharedStructures;
using Xunit;

namespace BoardToolbox.Tests.BoardSharedStructures
{
    public class LayoutTablesTests
    {
        // XamlWriter enumerates a table through IDictionary (written as an element) or copies it
        // through ICollection.CopyTo (written as items) and writes each key as x:Key, which only
        // text can be; XamlReader adds the entries back through IDictionary.Add with that
        // text. A copied, pasted or undone grid must still find its blocks, drill-downs and cell
        // appearances.
        [Fact]
        public void TablesHandXamlTextKeysAndTakeThemBackTyped()
        {
            var layout = new DataViewLayout();
            var blockId = Guid.NewGuid();
            var block = new InfocubeBlock { ID = blockId };
            var action = new GotoScreenDrillDownAction();
            layout.CoreLayout.Blocks.Add(blockId, block);
            layout.DrillDownActions.AddOrReplace(0, action);
            layout.BlocksActions.AddOrReplace(blockId, action);
            layout.BlocksAppearance.Add(blockId, BlockAppearance.Combobox);

            Assert.Same(block, ((BlockSortedList)ThroughXaml(layout.CoreLayout.Blocks))[blockId]);
            Assert.Same(action, ((DrillDownHashtable)ThroughXaml(layout.DrillDownActions))[0]);
            Assert.Same(action, ((DrillDownHashtable)ThroughXaml(layout.BlocksActions))[blockId]);
            Assert.Equal(BlockAppearance.Combobox, ((BlockAppearanceHashtable)ThroughXaml(layout.BlocksAppearance))[blockId]);
            foreach (ICollection table in new ICollection[] { layout.DrillDownActions, layout.BlocksActions, layout.BlocksAppearance })
            {
                var entries = new DictionaryEntry[table.Count];
                table.CopyTo(entries, 0);
                Assert.All(entries, entry => Assert.IsType<string>(entry.Key));
            }
        }

        private static IDictionary ThroughXaml(IDictionary table)
        {
            var copy = (IDictionary)Activator.CreateInstance(table.GetType());
            foreach (DictionaryEntry entry in table)
            {
                Assert.IsType<string>(entry.Key);
                copy.Add(entry.Key, entry.Value);
            }
            return copy;
        }
    }
}
