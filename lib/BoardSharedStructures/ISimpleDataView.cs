using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// A grid as the data-entry helpers see it: its layout, its result, and where edited cells
    /// go.
    /// </summary>
    public interface ISimpleDataView
    {
        /// <summary>
        /// The grid's layout.
        /// </summary>
        Layout Layout { get; }

        /// <summary>
        /// The result the grid shows.
        /// </summary>
        LayoutResponse Result { get; }

        /// <summary>
        /// Hands an edited cell to the data-entry engine.
        /// </summary>
        void PostValueToDataEntryEngine(BoardDataViewValue value);
    }
}
