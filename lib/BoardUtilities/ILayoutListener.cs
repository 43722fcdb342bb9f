using System;

namespace BoardUtilities
{
    /// <summary>
    /// Receives the notice that the layouts of a screen are no longer valid.
    /// </summary>
    public interface ILayoutListener
    {
        /// <summary>
        /// Sent before the layouts are invalidated. <paramref name="doNotInvalidateThisLayout"/>
        /// is the layout that caused it; <paramref name="invalidateOnlyThisDb"/>, when set,
        /// limits the notice to that database.
        /// </summary>
        void PreviewLayoutInvalidated(Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb);

        /// <summary>
        /// Sent when the layouts are invalidated; same arguments as
        /// <see cref="PreviewLayoutInvalidated"/>.
        /// </summary>
        void LayoutInvalidated(Guid doNotInvalidateThisLayout, string invalidateOnlyThisDb);
    }
}
