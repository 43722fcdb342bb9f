using System.Windows;
using System.Windows.Controls;
using BoardUILibrary;
using Procedures;

namespace BoardWindows.BoardProcedures
{
    /// <summary>
    /// Base of the dialogs that set the procedure a control runs on an event: the procedure picked
    /// in a <see cref="ProcedureSelector"/>, or none, and below it the options of that event. The
    /// caller stores the procedure when the dialog is closed with <see cref="OKButton"/>.
    /// </summary>
    public abstract class ProcedureTriggerControl : UserControl
    {
        private readonly Button m_OkButton = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_CancelButton = DialogLayout.CreateButton("Cancel", false, true);
        private readonly ProcedureSelector m_Selector = new ProcedureSelector { Margin = new Thickness(0, 0, 0, 6) };
        private readonly StackPanel m_Form = new StackPanel { Margin = new Thickness(10) };

        /// <summary>
        /// Creates the dialog, showing the procedure the control runs now.
        /// </summary>
        /// <param name="current">The procedure the control runs now; may be null.</param>
        protected ProcedureTriggerControl(CoreProcedure current)
        {
            if (current != null)
            {
                m_Selector.DatabaseName = current.DefaultDatabase;
                m_Selector.SelectProcedure(current);
            }

            var none = DialogLayout.CreateButton("No procedure", false, false);
            none.HorizontalAlignment = HorizontalAlignment.Left;
            none.Margin = new Thickness(0, 0, 0, 6);
            none.Click += (sender, e) => m_Selector.DeselectProcedure();

            m_Form.Children.Add(m_Selector);
            m_Form.Children.Add(none);
            Content = DialogLayout.Frame(m_Form, m_OkButton, m_CancelButton);
            MinWidth = 320;
        }

        /// <summary>
        /// Confirms the procedure.
        /// </summary>
        public Button OKButton
        {
            get { return m_OkButton; }
        }

        /// <summary>
        /// Leaves the control as it was.
        /// </summary>
        public Button CancelButton
        {
            get { return m_CancelButton; }
        }

        /// <summary>
        /// Puts an option of the event below the procedure.
        /// </summary>
        protected void AddOption(CheckBox option)
        {
            m_Form.Children.Add(option);
        }

        /// <summary>
        /// A new procedure of the given kind for the procedure picked; null when none is picked.
        /// </summary>
        protected T CreatePickedProcedure<T>() where T : CoreProcedure, new()
        {
            var picked = m_Selector.SelectedProcedure;
            if (picked == null)
                return null;
            return new T
            {
                ID = picked.ID,
                Description = picked.Description,
                DefaultDatabase = picked.DefaultDatabase
            };
        }
    }
}
