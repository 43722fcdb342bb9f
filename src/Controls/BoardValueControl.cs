using BoardSharedStructures;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// Base of the controls that show the value of a layout as content of their own (rich text
    /// with placeholders, a web page): each gives its kind of value layout as default and draws
    /// the value when the result arrives. Not abstract, so that the pages of its controls can use
    /// it as their root and name it.
    /// </summary>
    public class BoardValueControl : BoardToolboxControlWithLayout
    {
        /// <summary>
        /// A value layout on the default database of the screen; the controls give their own kind.
        /// </summary>
        public override Layout GetDefaultLayout()
        {
            return new ValueControlLayout(OwnerScreenObj == null ? null : OwnerScreenObj.DefaultDatabase);
        }
    }
}
