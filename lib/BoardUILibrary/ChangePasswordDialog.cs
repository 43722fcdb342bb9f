using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BoardUtilities.Globalization;

namespace BoardUILibrary
{
    /// <summary>
    /// The dialog in which the user types his current password and a new one twice. The new
    /// password can be confirmed only when it is not empty, differs from the current one, and is
    /// typed the same way twice.
    /// </summary>
    public class ChangePasswordDialog : UserControl
    {
        private readonly Button m_OkButton = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_CancelButton = DialogLayout.CreateButton("Cancel", false, true);
        private readonly PasswordBox m_OldPassword = new PasswordBox();
        private readonly PasswordBox m_NewPassword = new PasswordBox();
        private readonly PasswordBox m_ConfirmPassword = new PasswordBox();
        private readonly TextBlock m_Message = new TextBlock { Foreground = Brushes.Firebrick, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 6, 0, 0) };

        /// <summary>
        /// Creates the dialog.
        /// </summary>
        public ChangePasswordDialog()
        {
            var form = new StackPanel { Margin = new Thickness(10) };
            form.Children.Add(DialogLayout.Label("Current password"));
            form.Children.Add(m_OldPassword);
            form.Children.Add(DialogLayout.Label("New password"));
            form.Children.Add(m_NewPassword);
            form.Children.Add(DialogLayout.Label("Confirm the new password"));
            form.Children.Add(m_ConfirmPassword);
            form.Children.Add(m_Message);

            m_OldPassword.PasswordChanged += (sender, e) => Validate();
            m_NewPassword.PasswordChanged += (sender, e) => Validate();
            m_ConfirmPassword.PasswordChanged += (sender, e) => Validate();
            Validate();

            Content = DialogLayout.Frame(form, m_OkButton, m_CancelButton);
            Loaded += (sender, e) => m_OldPassword.Focus();
        }

        /// <summary>
        /// Confirms the new password.
        /// </summary>
        public Button OkButton
        {
            get { return m_OkButton; }
        }

        /// <summary>
        /// Keeps the current password.
        /// </summary>
        public Button CancelButton
        {
            get { return m_CancelButton; }
        }

        private void Validate()
        {
            string message = string.Empty;
            if (m_NewPassword.Password.Length == 0)
                message = string.Empty;
            else if (m_NewPassword.Password == m_OldPassword.Password)
                message = Localize.Me("The new password must differ from the current one.");
            else if (m_ConfirmPassword.Password.Length > 0 && m_ConfirmPassword.Password != m_NewPassword.Password)
                message = Localize.Me("The two new passwords differ.");

            m_Message.Text = message;
            m_OkButton.IsEnabled = message.Length == 0
                && m_NewPassword.Password.Length > 0
                && m_ConfirmPassword.Password == m_NewPassword.Password;
        }
    }
}
