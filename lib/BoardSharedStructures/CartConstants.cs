using System;

namespace BoardSharedStructures
{
    /// <summary>
    /// Defaults of the cart (the items a user collects and places on a board).
    /// </summary>
    public static class CartConstants
    {
        /// <summary>
        /// The name given to a new mini screen, before its number.
        /// </summary>
        public const string DEFAULT_MINISCREEN_NAME = "Mini screen ";

        /// <summary>
        /// Width of an item placed on a board.
        /// </summary>
        public const double DEFAULT_ITEM_WIDTH = 400;

        /// <summary>
        /// Height of an item placed on a board.
        /// </summary>
        public const double DEFAULT_ITEM_HEIGHT = 300;
    }
}
