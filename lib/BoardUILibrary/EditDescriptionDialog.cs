using System.Windows;
using System.Windows.Controls;

namespace BoardUILibrary
{
    /// <summary>
    /// The dialog in which the user changes the description of a member. The text cannot be
    /// longer than the description width of the entity; the caller saves
    /// <see cref="NewDescription"/> when the dialog is closed with <see cref="OkButton"/>.
    /// </summary>
    public class EditDescriptionDialog : UserControl
    {
        private readonly Button m_OkButton = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_CancelButton = DialogLayout.CreateButton("Cancel", false, true);
        private readonly TextBox m_Description = new TextBox();

        /// <summary>
        /// Creates the dialog for the given description.
        /// </summary>
        /// <param name="description">The current description.</param>
        /// <param name="maxLength">The longest description the entity holds; 0 or less for no limit.</param>
        public EditDescriptionDialog(string description, int maxLength)
        {
            m_Description.MaxLength = maxLength > 0 ? maxLength : 0;
            m_Description.Text = description ?? string.Empty;
            m_Description.TextChanged += (sender, e) => m_OkButton.IsEnabled = m_Description.Text.Trim().Length > 0;
            m_OkButton.IsEnabled = m_Description.Text.Trim().Length > 0;

            var form = new StackPanel { Margin = new Thickness(10) };
            form.Children.Add(DialogLayout.Label("Description"));
            form.Children.Add(m_Description);
            Content = DialogLayout.Frame(form, m_OkButton, m_CancelButton);
            MinWidth = 300;
            Loaded += (sender, e) => { m_Description.Focus(); m_Description.SelectAll(); };
        }

        /// <summary>
        /// Confirms the new description.
        /// </summary>
        public Button OkButton
        {
            get { return m_OkButton; }
        }

        /// <summary>
        /// Leaves the description as it was.
        /// </summary>
        public Button CancelButton
        {
            get { return m_CancelButton; }
        }

        /// <summary>
        /// The description typed by the user, without leading and trailing blanks.
        /// </summary>
        public string NewDescription
        {
            get { return m_Description.Text.Trim(); }
        }
    }
}
