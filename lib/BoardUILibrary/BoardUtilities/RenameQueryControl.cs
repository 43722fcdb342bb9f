namespace BoardUtilities
{
    /// <summary>
    /// The dialog in which the user gives a query a new name. After the dialog is closed,
    /// <see cref="NameDialogBase.Result"/> tells whether the user confirmed it and
    /// <see cref="QueryName"/> holds the name.
    /// </summary>
    public class RenameQueryControl : NameDialogBase
    {
        /// <summary>
        /// Creates the dialog, proposing the given name.
        /// </summary>
        public RenameQueryControl(string suggestedName)
            : base(suggestedName, name => name.Length > 0)
        {
        }

        /// <summary>
        /// The name typed by the user, without leading and trailing blanks.
        /// </summary>
        public string QueryName
        {
            get { return TypedName; }
        }
    }
}
