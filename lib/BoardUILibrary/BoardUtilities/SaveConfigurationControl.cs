using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BoardUILibrary;

namespace BoardUtilities
{
    /// <summary>
    /// The dialog in which the user names the file a configuration is saved to. After the dialog
    /// is closed, <see cref="Result"/> tells whether the user confirmed it and
    /// <see cref="FileName"/> holds the name. A name with characters that a file name cannot hold
    /// cannot be confirmed.
    /// </summary>
    public class SaveConfigurationControl : UserControl
    {
        private readonly Button m_OkButton = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_CancelButton = DialogLayout.CreateButton("Cancel", false, true);
        private readonly TextBox m_FileName = new TextBox();
        private bool m_Result;

        /// <summary>
        /// Creates the dialog with an empty name.
        /// </summary>
        public SaveConfigurationControl()
        {
            m_FileName.TextChanged += (sender, e) => m_OkButton.IsEnabled = IsValid(FileName);
            m_OkButton.IsEnabled = false;
            m_OkButton.Click += (sender, e) => m_Result = true;

            var form = new StackPanel { Margin = new Thickness(10) };
            form.Children.Add(DialogLayout.Label("Name"));
            form.Children.Add(m_FileName);
            Content = DialogLayout.Frame(form, m_OkButton, m_CancelButton);
            Loaded += (sender, e) => { m_FileName.Focus(); m_FileName.SelectAll(); };
        }

        /// <summary>
        /// Confirms the name.
        /// </summary>
        public Button OkButton
        {
            get { return m_OkButton; }
        }

        /// <summary>
        /// Does not save.
        /// </summary>
        public Button CancelButton
        {
            get { return m_CancelButton; }
        }

        /// <summary>
        /// The name of the file, without leading and trailing blanks.
        /// </summary>
        public string FileName
        {
            get { return m_FileName.Text.Trim(); }
            set { m_FileName.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// Whether the user confirmed the name.
        /// </summary>
        public bool Result
        {
            get { return m_Result; }
        }

        private static bool IsValid(string fileName)
        {
            return fileName.Length > 0 && !fileName.Any(c => Path.GetInvalidFileNameChars().Contains(c));
        }
    }
}
