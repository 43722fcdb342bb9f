/*
 * Checks that DXUtils.GetElementAsString renders an element of an entity block from the layout's
 * blocks and the data dictionary's entity, showing code, description or both as the block's
 * DispMode changes.
 */
using BoardSharedStructures;
using BoardToolbox.Controls.DXGrid;
using BoardUtilities;
using Xunit;

namespace BoardToolbox.Tests.Controls.DXGrid
{
    public class DXUtilsTests
    {
        [Fact]
        public void AnEntityBlockShowsItsMembersAsItsDisplayModeSays()
        {
            // EntityIdx 3 must match the index of the entity added to the dictionary below, so the
            // lookup finds its display setting.
            var block = new EntityBlock { EntityIdx = 3 };
            var layout = new DynaWriteControlLayout("Sales");
            layout.CoreLayout.Blocks.Add(block.ID, block);
            var dd = new DataDictionary("Sales");
            dd.AddEntity(new Entity(3, "Country"));
            dd.Entities[3].CoreEntity.Display = DisplayEnum.Desc;
            var element = new Element(0, "IT", "Italy");

            // The mode a new block has follows the entity's own display.
            Assert.Equal("Italy", DXUtils.GetElementAsString(layout, block.ID, element, dd));
            block.DispMode = EntitiesRelationshipsModeEnum.DESC;
            Assert.Equal("Italy", DXUtils.GetElementAsString(layout, block.ID, element, dd));
            block.DispMode = EntitiesRelationshipsModeEnum.EXTENDED;
            // Extended mode joins code and description with a spaced dash, here "IT" and "Italy"
            // into "IT - Italy".
            Assert.Equal("IT - Italy", DXUtils.GetElementAsString(layout, block.ID, element, dd));
            block.DispMode = EntitiesRelationshipsModeEnum.Code;
            Assert.Equal("IT", DXUtils.GetElementAsString(layout, block.ID, element, dd));
        }
    }
}
