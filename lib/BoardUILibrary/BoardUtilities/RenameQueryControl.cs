using System.Windows;
using System.Windows.Controls;
using BoardUILibrary;

namespace BoardUtilities
{
    /// <summary>
    /// The dialog in which the user gives a query a new name. After the dialog is closed,
    /// <see cref="Result"/> tells whether the user confirmed it and <see cref="QueryName"/> holds
    /// the name.
    /// </summary>
    public class RenameQueryControl : UserControl
    {
        private readonly Button m_OkButton = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_CancelButton = DialogLayout.CreateButton("Cancel", false, true);
        private readonly TextBox m_Name = new TextBox();
        private bool m_Result;

        /// <summary>
        /// Creates the dialog, proposing the given name.
        /// </summary>
        public RenameQueryControl(string suggestedName)
        {
            m_Name.Text = suggestedName ?? string.Empty;
            m_Name.TextChanged += (sender, e) => m_OkButton.IsEnabled = QueryName.Length > 0;
            m_OkButton.IsEnabled = QueryName.Length > 0;
            m_OkButton.Click += (sender, e) => m_Result = true;

            var form = new StackPanel { Margin = new Thickness(10) };
            form.Children.Add(DialogLayout.Label("Name"));
            form.Children.Add(m_Name);
            Content = DialogLayout.Frame(form, m_OkButton, m_CancelButton);
            Loaded += (sender, e) => { m_Name.Focus(); m_Name.SelectAll(); };
        }

        /// <summary>
        /// Confirms the name.
        /// </summary>
        public Button OkButton
        {
            get { return m_OkButton; }
        }

        /// <summary>
        /// Keeps the old name.
        /// </summary>
        public Button CancelButton
        {
            get { return m_CancelButton; }
        }

        /// <summary>
        /// The name typed by the user, without leading and trailing blanks.
        /// </summary>
        public string QueryName
        {
            get { return m_Name.Text.Trim(); }
        }

        /// <summary>
        /// Whether the user confirmed the name.
        /// </summary>
        public bool Result
        {
            get { return m_Result; }
        }
    }
}
