namespace BoardUIElements
{
    /// <summary>
    /// The message box of the Board user interface elements.
    /// </summary>
    public static class MessageBox
    {
    }
}
