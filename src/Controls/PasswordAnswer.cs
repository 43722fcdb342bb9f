namespace BoardToolbox.Controls
{
    /// <summary>
    /// What the user answered to the password prompt of a button or menu action.
    /// </summary>
    public class PasswordAnswer
    {
        /// <summary>
        /// Creates an answer.
        /// </summary>
        public PasswordAnswer(string password, bool save)
        {
            Password = password;
            Save = save;
        }

        /// <summary>
        /// The password typed, in clear; empty when the prompt asked for none.
        /// </summary>
        public string Password { get; private set; }

        /// <summary>
        /// Whether the user asked to remember the password for the rest of the session.
        /// </summary>
        public bool Save { get; private set; }
    }
}
