/*
 * Checks the cache of tile layout responses against a stub server that records every layout it
 * executes and returns a new empty response each time. The constructor installs the stub as the
 * service locator's server and Dispose clears it again. Responses are expected to be keyed by
 * capsule path and screen id, so a second request with the same key reuses the stored response
 * even when the TileLayout is a different object. The layout sent to the server should be a copy.
 * Removing an entry, or sending a current-capsule message, should make the next request execute
 * the layout again.
 */
using System;
using System.Collections.Generic;
using BoardSharedStructures;
using BoardToolbox.Controls;
using BoardUtilities;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace BoardToolbox.Tests.Controls
{
    public class TileLayoutsResponseCacheTests : IDisposable
    {
        /// <summary>
        /// Only ExecuteLayout does anything; every other member throws NotSupportedException, so a
        /// test fails loudly if the cache reaches any other server call.
        /// </summary>
        private class LayoutServer : IBoardServerService
        {
            /// <summary>
            /// Layouts passed to ExecuteLayout, in call order; the tests count them to know how
            /// many times the server ran.
            /// </summary>
            public readonly List<CoreLayout> Executed = new List<CoreLayout>();

            public LayoutResponse ExecuteLayout(CoreLayout layout, ClientFilters filters, string capsulePath, Guid screenId, string screenName)
            {
                Executed.Add(layout);
                return new LayoutResponse();
            }

            public Element GetElementByIdx(string database, int entityIdx, int elementIdx) { throw new NotSupportedException(); }
            public SelectResponse GetFiltersBasedOn(string database, ClientFilters filters, int entityIdx, string cubeName, bool nonEmptyOnly = false) { throw new NotSupportedException(); }
            public LayoutResponse CommitDataEntryChanges(Guid controlId, CoreLayout layout, ClientFilters filters, string screenName, string capsulePath, bool autoAlignCubeVersions, GenericSerializableHashtable<short, TypedPair<string, bool>> blocks, Guid screenId) { throw new NotSupportedException(); }
            public void ClearCubes(string database, bool selectionOnly, ClientFilters filters, List<string> cubes) { throw new NotSupportedException(); }
            public string GetPaCExcel(string database) { throw new NotSupportedException(); }
            public List<NexelConfiguration> GetNexelConfigurations(string database) { throw new NotSupportedException(); }
            public void SaveNexelConfiguration(string database, NexelConfiguration configuration) { throw new NotSupportedException(); }
            public void RemoveNexelConfiguration(string database, string name) { throw new NotSupportedException(); }
            public LayoutResponse NexelWriteInplace(ClientFilters filters, Guid screenId, Guid controlId, CoreLayout layout) { throw new NotSupportedException(); }
            public GenericSerializableHashtable<int, RowFormat> EntityRowsFormatLoad(string database, int entityIdx, string name) { throw new NotSupportedException(); }
        }

        private readonly LayoutServer _server = new LayoutServer();

        public TileLayoutsResponseCacheTests()
        {
            // The service locator is static and shared, so this setting holds for the whole test
            // and is undone in Dispose.
            ServiceLocator.BoardServerService = _server;
        }

        public void Dispose()
        {
            ServiceLocator.BoardServerService = null;
        }

        [Fact]
        public void AScreenOfACapsuleRunsItsLayoutOnceOnACopyOfTheLayout()
        {
            var cache = new TileLayoutsResponseCache();
            var layout = new TileLayout("Sales");
            var screen = Guid.NewGuid();

            // The first two calls share capsule and screen, so the second is answered from the
            // cache although its TileLayout is a new object. The third call has a new screen id
            // and runs the layout again, which makes two executions.
            var first = cache.GetResponse(layout, "Sales.cpsx", screen, "Tiles");
            var second = cache.GetResponse(new TileLayout("Sales"), "Sales.cpsx", screen, "Tiles");
            var otherScreen = cache.GetResponse(layout, "Sales.cpsx", Guid.NewGuid(), "Tiles");

            Assert.Same(first, second);
            Assert.NotSame(first, otherScreen);
            Assert.Equal(2, _server.Executed.Count);
            // The server received a different CoreLayout instance than the tile's own, with the
            // same database name, which shows that the layout is copied before it is executed.
            Assert.NotSame(layout.CoreLayout, _server.Executed[0]);
            Assert.Equal("Sales", _server.Executed[0].DatabaseName);
        }

        [Fact]
        public void ARemovedResponseAndAChangeOfCapsuleMakeTheLayoutRunAgain()
        {
            var cache = new TileLayoutsResponseCache();
            var layout = new TileLayout("Sales");
            var screen = Guid.NewGuid();

            var first = cache.GetResponse(layout, "Sales.cpsx", screen, "Tiles");
            cache.RemoveResponse("Sales.cpsx", screen);
            var afterRemove = cache.GetResponse(layout, "Sales.cpsx", screen, "Tiles");
            // The default messenger is process-wide; a current-capsule message is expected to
            // empty the cache, so the request after it runs the layout a third time.
            Messenger.Default.Send(new ViewModelUtils.CurrentCapsuleMessage());
            var afterCapsuleChange = cache.GetResponse(layout, "Sales.cpsx", screen, "Tiles");

            Assert.NotSame(first, afterRemove);
            Assert.NotSame(afterRemove, afterCapsuleChange);
            Assert.Equal(3, _server.Executed.Count);
        }
    }
}
