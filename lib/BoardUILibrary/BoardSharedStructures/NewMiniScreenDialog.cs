using System.Windows;
using System.Windows.Controls;
using BoardUILibrary;
using BoardUtilities;

namespace BoardSharedStructures
{
    /// <summary>
    /// The dialog in which the user names the mini screen made from a control with a layout and
    /// the selection of its screen; the name starts as the one proposed, and an empty name cannot
    /// be confirmed.
    /// </summary>
    public class NewMiniScreenDialog : UserControl
    {
        private readonly Button m_OkButton = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_CancelButton = DialogLayout.CreateButton("Cancel", false, true);
        private readonly TextBox m_Name = new TextBox();

        /// <summary>
        /// Creates the dialog for a control and its selection.
        /// </summary>
        /// <param name="control">The control the mini screen is made from.</param>
        /// <param name="filters">The selection the mini screen keeps.</param>
        /// <param name="name">The name proposed.</param>
        public NewMiniScreenDialog(IBoardToolboxControlWithLayout control, ClientFilters filters, string name)
        {
            m_Name.Text = name ?? string.Empty;
            m_Name.TextChanged += (sender, e) => m_OkButton.IsEnabled = m_Name.Text.Trim().Length > 0 && control != null && control.Layout != null;
            m_OkButton.IsEnabled = m_Name.Text.Trim().Length > 0 && control != null && control.Layout != null;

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
        /// Makes no mini screen.
        /// </summary>
        public Button CancelButton
        {
            get { return m_CancelButton; }
        }
    }
}
