namespace BoardUILibrary
{
    /// <summary>
    /// The page on which the custom background window opens.
    /// </summary>
    public enum BackgroundTabs
    {
        /// <summary>
        /// A colour made by the user.
        /// </summary>
        CustomBg,

        /// <summary>
        /// A picture that fills the background of a control.
        /// </summary>
        ImageBackground,

        /// <summary>
        /// A picture shown as the background of a tile.
        /// </summary>
        BackgroundImage,

        /// <summary>
        /// An icon, a picture kept whole in its box.
        /// </summary>
        IconPicker
    }
}
