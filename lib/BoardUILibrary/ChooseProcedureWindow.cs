using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Procedures;

namespace BoardUILibrary
{
    /// <summary>
    /// The dialog in which the user picks which of several procedures to run. The caller runs
    /// <see cref="ChoosedCoreProcedure"/> when the dialog is closed with <see cref="ButtonOk"/>; a
    /// double click on a procedure confirms it too.
    /// </summary>
    public class ChooseProcedureWindow : UserControl
    {
        private readonly Button m_ButtonOk = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_ButtonCancel = DialogLayout.CreateButton("Cancel", false, true);
        private readonly ListBox m_Procedures = new ListBox { MinHeight = 120, MinWidth = 250, Margin = new Thickness(10) };

        /// <summary>
        /// Creates the dialog for the given procedures; the first one is picked.
        /// </summary>
        public ChooseProcedureWindow(List<CoreProcedure> procedures)
        {
            if (procedures != null)
            {
                foreach (var procedure in procedures)
                    m_Procedures.Items.Add(procedure);
            }
            m_Procedures.SelectedIndex = m_Procedures.Items.Count > 0 ? 0 : -1;
            m_Procedures.SelectionChanged += (sender, e) => m_ButtonOk.IsEnabled = m_Procedures.SelectedItem != null;
            m_Procedures.MouseDoubleClick += (sender, e) =>
            {
                if (m_Procedures.SelectedItem != null)
                    m_ButtonOk.RaiseEvent(new RoutedEventArgs(Button.ClickEvent, m_ButtonOk));
            };
            m_ButtonOk.IsEnabled = m_Procedures.SelectedItem != null;

            var form = new DockPanel();
            var title = DialogLayout.Label("Choose the procedure to run");
            title.Margin = new Thickness(10, 10, 10, 0);
            DockPanel.SetDock(title, Dock.Top);
            form.Children.Add(title);
            form.Children.Add(m_Procedures);
            Content = DialogLayout.Frame(form, m_ButtonOk, m_ButtonCancel);
        }

        /// <summary>
        /// Runs the procedure picked.
        /// </summary>
        public Button ButtonOk
        {
            get { return m_ButtonOk; }
        }

        /// <summary>
        /// The buttons that close the dialog: OK, then Cancel.
        /// </summary>
        public Button[] ClosingButtons
        {
            get { return new[] { m_ButtonOk, m_ButtonCancel }; }
        }

        /// <summary>
        /// The procedure picked; null when none is.
        /// </summary>
        public CoreProcedure ChoosedCoreProcedure
        {
            get { return m_Procedures.SelectedItem as CoreProcedure; }
        }
    }
}
