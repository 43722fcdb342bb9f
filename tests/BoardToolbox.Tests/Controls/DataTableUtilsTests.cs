/*
 * Checks two DataTableUtils behaviours. CheckValuesNull treats a values grid as empty when it is
 * null, has zero size or holds only nulls. ToRowAttribute and ToColAttribute copy every spread row
 * and column attribute into wire-form objects: enums are mapped to members of the same name, and
 * null input gives null output.
 */
using System;
using BoardSharedStructures;
using BoardToolbox.Controls;
using Xunit;

namespace BoardToolbox.Tests.Controls
{
    public class DataTableUtilsTests
    {
        [Fact]
        public void AResultCountsAsEmptyUntilOneValueIsSet()
        {
            Assert.True(DataTableUtils.CheckValuesNull(null));
            Assert.True(DataTableUtils.CheckValuesNull(new object[0, 0]));

            var values = new object[2, 3];
            // A freshly allocated 2x3 object array holds only nulls, so it still counts as empty.
            Assert.True(DataTableUtils.CheckValuesNull(values));

            // A single non-null cell, even in the last position, makes the grid non-empty. A boxed
            // zero counts as a value, not as empty.
            values[1, 2] = 0d;
            Assert.False(DataTableUtils.CheckValuesNull(values));
        }

        [Fact]
        public void RowAndColumnAttributesKeepTheirPlaceAndKindInTheWireForm()
        {
            // Every field gets a distinct value, so if the copy swapped two fields, the ordered
            // comparison below would fail.
            var row = new SpreadRowAttribute
            {
                LTVGtype = LTVGenum.GrandTotal, EntityIdx = 3, ElementIdx = 41, ElementDescription = "North",
                EntityDDe = 7, EntityOrdinalPosition = 1, EntityOrdinalPositionReverse = 2, BreakRowCounter = 5,
                SpreadRow = 9, RowInValues = 8, RowInValuesROW = 6, RowOk = true, RowReference = 4
            };
            var blockId = Guid.NewGuid();
            var column = new SpreadColAttribute
            {
                BlockID = blockId, ColumnType = ColumnTypeEnum.Text, LTVGtype = LTVGenum.Total, ElementIdx = 12,
                ElementDescription = "2024", EntityIdx = 6, EntityDDe = 2, EntityOrdinalPosition = 3, BlockDDv = 11,
                BlockPosition = 1, ColHeading = "Sales", ColInValues = 4, SpreadCol = 5
            };

            var wireRow = DataTableUtils.ToRowAttribute(row);
            var wireColumn = DataTableUtils.ToColAttribute(column);

            // LTVGenum.GrandTotal maps to the wire enum member of the same name.
            Assert.Equal(DataCellLTVGenum.GrandTotal, wireRow.LTVGtype);
            // Comparing as object arrays checks all twelve copied row fields, in order, in a
            // single assertion.
            Assert.Equal(new object[] { 3, 41, "North", 7, 1, 2, 5, 9, 8, 6, true, 4 },
                new object[] { wireRow.EntityIdx, wireRow.ElementIdx, wireRow.ElementDescription, wireRow.EntityDDe, wireRow.EntityOrdinalPosition,
                    wireRow.EntityOrdinalPositionReverse, wireRow.BreakRowCounter, wireRow.SpreadRow, wireRow.RowInValues, wireRow.RowInValuesROW,
                    wireRow.RowOk, wireRow.RowReference });
            Assert.Equal(DataCellColumnTypeEnum.Text, wireColumn.ColumnType);
            Assert.Equal(DataCellLTVGenum.Total, wireColumn.LTVGtype);
            Assert.Equal(6, wireColumn.EntityIdx);
            // The column comparison includes the generated BlockID, so the Guid must be carried
            // over as-is rather than regenerated.
            Assert.Equal(new object[] { blockId, 12, "2024", 2, 3, 11, 1, "Sales", 4, 5 },
                new object[] { wireColumn.BlockID, wireColumn.ElementIdx, wireColumn.ElementDescription, wireColumn.EntityDDe, wireColumn.EntityOrdinalPosition,
                    wireColumn.BlockDDv, wireColumn.BlockPosition, wireColumn.ColHeading, wireColumn.ColInValues, wireColumn.SpreadCol });
            Assert.Null(DataTableUtils.ToRowAttribute(null));
            Assert.Null(DataTableUtils.ToColAttribute(null));
        }
    }
}
