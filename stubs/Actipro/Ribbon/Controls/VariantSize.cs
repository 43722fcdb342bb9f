// Stand-in for Actipro's ribbon control library: the sizes in which ribbon items are shown.
namespace ActiproSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// The size in which ribbon items are shown.
    /// </summary>
    public enum VariantSize
    {
        /// <summary>Small items: image only, or a single short line.</summary>
        Small,

        /// <summary>Items of normal size: image and label on one line.</summary>
        Normal,

        /// <summary>Large items: large image with the label below.</summary>
        Large
    }
}
