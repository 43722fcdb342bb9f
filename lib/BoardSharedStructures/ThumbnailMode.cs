using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// How a grid draws the small charts (thumbnails) of its rows.
    /// </summary>
    public enum ThumbnailMode
    {
        /// <summary>
        /// No thumbnails.
        /// </summary>
        None,

        /// <summary>
        /// Thumbnails as the grid's default.
        /// </summary>
        Normal,

        /// <summary>
        /// Thumbnails drawn from the blocks chosen for them.
        /// </summary>
        BlockBased,

        /// <summary>
        /// Thumbnails painted in their own column.
        /// </summary>
        PaintThumbnail,

        /// <summary>
        /// Thumbnails painted over the sparkline column.
        /// </summary>
        PaintOverlayedThumbnail,

        /// <summary>
        /// A line chart of the row.
        /// </summary>
        Sparkline,

        /// <summary>
        /// A bar chart of the row.
        /// </summary>
        Bargraph,
    }
}
