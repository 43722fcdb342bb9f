/*
 * Checks that visiting a page with a data view followed by an image yields false together with the
 * data view's id, the first control that has no metadata.
 */
using System;
using BoardToolbox.Controls;
using Xunit;

namespace BoardToolbox.Tests.Controls
{
    public class iOSCanExecuteLayoutVisitorTests
    {
        [Fact]
        public void TheFirstControlWithoutMetadataKeepsTheScreenOffTheServiceAndIsNamed()
        {
            var dataView = new iOSDataView { ID = Guid.NewGuid() };

            Assert.Equal(Tuple.Create(false, dataView.ID), new iOSCanExecuteLayoutVisitor(Page(dataView, new iOSImage { ID = Guid.NewGuid() })).Visit());
        }

        private static iOSScreenItem Page(params iOSControl[] controls)
        {
            var page = new iOSScreenItem { Screen = new iOSScreen() };
            page.Screen.Controls.AddRange(controls);
            return page;
        }
    }
}
