using System;
using System.Windows;
using System.Windows.Controls;
using BoardUILibrary;

namespace BoardUtilities
{
    /// <summary>
    /// Base of the dialogs in which the user types a name: a name field above OK and Cancel. OK
    /// can be pressed only while the name, without leading and trailing blanks, is acceptable;
    /// after the dialog is closed, <see cref="Result"/> tells whether the user confirmed it.
    /// </summary>
    public abstract class NameDialogBase : UserControl
    {
        private readonly Button m_OkButton = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_CancelButton = DialogLayout.CreateButton("Cancel", false, true);
        private readonly TextBox m_Name = new TextBox();
        private bool m_Result;

        /// <summary>
        /// Creates the dialog, proposing the given name.
        /// </summary>
        /// <param name="name">The name proposed; may be null.</param>
        /// <param name="canConfirm">Whether a typed name (without leading and trailing blanks)
        /// can be confirmed.</param>
        protected NameDialogBase(string name, Func<string, bool> canConfirm)
        {
            m_Name.Text = name ?? string.Empty;
            m_Name.TextChanged += (sender, e) => m_OkButton.IsEnabled = canConfirm(TypedName);
            m_OkButton.IsEnabled = canConfirm(TypedName);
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
        /// Closes the dialog without the name.
        /// </summary>
        public Button CancelButton
        {
            get { return m_CancelButton; }
        }

        /// <summary>
        /// Whether the user confirmed the name.
        /// </summary>
        public bool Result
        {
            get { return m_Result; }
        }

        /// <summary>
        /// The name typed, without leading and trailing blanks; setting it replaces the text.
        /// </summary>
        protected string TypedName
        {
            get { return m_Name.Text.Trim(); }
            set { m_Name.Text = value ?? string.Empty; }
        }
    }
}
