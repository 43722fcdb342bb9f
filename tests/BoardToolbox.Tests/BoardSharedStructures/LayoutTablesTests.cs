using System;
using System.Collections;
using BoardSharedStructures;
using Xunit;

namespace BoardToolbox.Tests.BoardSharedStructures
{
    public class LayoutTablesTests
    {
        // XamlReader fills a non-generic table through IDictionary.Add, with each x:Key as text:
        // a pasted or undone grid must still find its drill-downs and cell appearances.
        [Fact]
        public void TablesReadBackFromXamlKeepTheirKeyTypes()
        {
            var layout = new DataViewLayout();
            var blockId = Guid.NewGuid();
            var action = new GotoScreenDrillDownAction();
            ((IDictionary)layout.DrillDownActions).Add("0", action);
            ((IDictionary)layout.BlocksActions).Add(blockId.ToString(), action);
            ((IDictionary)layout.BlocksAppearance).Add(blockId.ToString(), new BlockAppearance());

            Assert.Same(action, layout.DrillDownActions[0]);
            Assert.Same(action, layout.BlocksActions[blockId]);
            Assert.True(layout.BlocksAppearance.ContainsKey(blockId));
        }
    }
}
