namespace BoardUIElements
{
    /// <summary>
    /// The icon a <see cref="MessageBox"/> shows.
    /// </summary>
    public enum MessageBoxIcon
    {
    }
}
