namespace BoardUILibrary
{
    /// <summary>
    /// The kind of an entry of a navigation menu.
    /// </summary>
    public enum NavigationType
    {
        /// <summary>
        /// An entry that groups other entries under a name, with no site map entry of its own.
        /// </summary>
        Folder,

        /// <summary>
        /// An entry that opens something.
        /// </summary>
        Item,

        /// <summary>
        /// An entry that opens a screen or a capsule, which a menu may gather under a group.
        /// </summary>
        FIRSTLEVEL,

        /// <summary>
        /// A folder of the site map, which holds other entries.
        /// </summary>
        container,
    }
}
