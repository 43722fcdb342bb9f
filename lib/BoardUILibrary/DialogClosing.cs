namespace BoardUILibrary
{
    /// <summary>
    /// Handles the closing of a <see cref="BoardModalWindow"/>.
    /// </summary>
    /// <param name="sender">The window that closed.</param>
    /// <param name="args">What the window showed and how it was closed.</param>
    public delegate void DialogClosing(object sender, DialogCloseEventArgs args);
}
