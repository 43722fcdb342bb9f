namespace BoardUIElements
{
    /// <summary>
    /// The buttons a <see cref="MessageBox"/> offers.
    /// </summary>
    public enum MessageBoxButton
    {
    }
}
