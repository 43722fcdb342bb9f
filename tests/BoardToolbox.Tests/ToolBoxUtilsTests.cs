/*
 * Checks that a toolbox customization is read from XML into tool models, keeping document order
 * and each tool's flags. It also checks the rule that a tool counts as mobile-only just when it is
 * named Chart, is unavailable in the Windows client and is available on mobile.
 */
using System.Linq;
using BoardSharedStructures;
using Xunit;

namespace BoardToolbox.Tests
{
    public class ToolBoxUtilsTests
    {
        [Fact]
        public void ACustomizationIsReadIntoItsToolsInOrder()
        {
            // The XML is a serialized array of ToolModel elements, each wrapping one Tool; the
            // flags are written as 0 or 1 and read back as integers.
            const string customization =
                "<?xml version=\"1.0\" encoding=\"utf-16\"?>" +
                "<ArrayOfToolModel xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">" +
                "<ToolModel><Tool><ToolName>Label</ToolName><Active>1</Active><AvailableInWinClient>1</AvailableInWinClient><AvailableInMobile>1</AvailableInMobile></Tool></ToolModel>" +
                "<ToolModel><Tool><ToolName>Chart</ToolName><Active>0</Active><AvailableInWinClient>0</AvailableInWinClient><AvailableInMobile>1</AvailableInMobile></Tool></ToolModel>" +
                "</ArrayOfToolModel>";

            var tools = new ToolBoxUtils().LoadToolModels(customization).Select(m => m.Tool).ToList();

            Assert.Equal(new[] { "Label", "Chart" }, tools.Select(t => t.ToolName));
            Assert.Equal(new[] { 1, 0 }, tools.Select(t => t.Active));
            Assert.Equal(0, tools[1].AvailableInWinClient);
            Assert.Equal(1, tools[1].AvailableInMobile);
        }

        [Fact]
        public void OnlyAChartMissingFromTheWindowsClientExistsOnlyForMobile()
        {
            var utils = new ToolBoxUtils();

            // Each false case changes one condition of this true case: the tool is available in
            // the Windows client, unavailable on mobile, or named something other than Chart.
            Assert.True(utils.ToolExistsOnlyForMobile(new Tool { ToolName = "Chart", AvailableInWinClient = 0, AvailableInMobile = 1 }));
            Assert.False(utils.ToolExistsOnlyForMobile(new Tool { ToolName = "Chart", AvailableInWinClient = 1, AvailableInMobile = 1 }));
            Assert.False(utils.ToolExistsOnlyForMobile(new Tool { ToolName = "Chart", AvailableInWinClient = 0, AvailableInMobile = 0 }));
            Assert.False(utils.ToolExistsOnlyForMobile(new Tool { ToolName = "Label", AvailableInWinClient = 0, AvailableInMobile = 1 }));
        }
    }
}
