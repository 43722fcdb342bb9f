using System.Windows;
using System.Windows.Controls;
using BoardUtilities.Globalization;
using Procedures;

namespace BoardWindows.BoardProcedures
{
    /// <summary>
    /// The dialog that sets the procedure a data view runs after data entry: which procedure, and
    /// whether it runs before the layouts are refreshed. The caller stores
    /// <see cref="TempOnOpenProcedure"/> when the dialog is closed with <see cref="OKButton"/>.
    /// </summary>
    public class DataViewTriggerControl : UserControl
    {
        private readonly Button m_OkButton = PagerTriggerControl.CreateButton("OK", true, false);
        private readonly Button m_CancelButton = PagerTriggerControl.CreateButton("Cancel", false, true);
        private readonly ProcedureSelector m_Selector = new ProcedureSelector { Margin = new Thickness(0, 0, 0, 6) };
        private readonly CheckBox m_ExecuteBeforeLayouts = new CheckBox { Content = Localize.Me("Run before the layouts are refreshed"), Margin = new Thickness(0, 2, 0, 2) };

        /// <summary>
        /// Creates the dialog, showing the procedure the data view runs now.
        /// </summary>
        /// <param name="current">The procedure the data view runs now; may be null.</param>
        public DataViewTriggerControl(OnOpenCoreProcedure current)
        {
            if (current != null)
            {
                m_Selector.DatabaseName = current.DefaultDatabase;
                m_Selector.SelectProcedure(current);
                m_ExecuteBeforeLayouts.IsChecked = current.ExecuteBeforeLayouts;
            }

            var none = PagerTriggerControl.CreateButton("No procedure", false, false);
            none.HorizontalAlignment = HorizontalAlignment.Left;
            none.Margin = new Thickness(0, 0, 0, 6);
            none.Click += (sender, e) => m_Selector.DeselectProcedure();

            var form = new StackPanel { Margin = new Thickness(10) };
            form.Children.Add(m_Selector);
            form.Children.Add(none);
            form.Children.Add(m_ExecuteBeforeLayouts);
            Content = PagerTriggerControl.Frame(form, m_OkButton, m_CancelButton);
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
        /// Leaves the data view as it was.
        /// </summary>
        public Button CancelButton
        {
            get { return m_CancelButton; }
        }

        /// <summary>
        /// The procedure as set in the dialog; null when no procedure is picked.
        /// </summary>
        public OnOpenCoreProcedure TempOnOpenProcedure
        {
            get
            {
                var picked = m_Selector.SelectedProcedure;
                if (picked == null)
                    return null;
                return new OnOpenCoreProcedure
                {
                    ID = picked.ID,
                    Description = picked.Description,
                    DefaultDatabase = picked.DefaultDatabase,
                    ExecuteBeforeLayouts = m_ExecuteBeforeLayouts.IsChecked == true
                };
            }
        }
    }
}
