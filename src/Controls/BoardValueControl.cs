namespace BoardToolbox.Controls
{
    /// <summary>
    /// Base of the controls that show the value of a layout as content of their own (rich text
    /// with placeholders, a web page): each gives its kind of value layout as default and draws
    /// the value when the result arrives.
    /// </summary>
    public abstract class BoardValueControl : BoardToolboxControlWithLayout
    {
    }
}
