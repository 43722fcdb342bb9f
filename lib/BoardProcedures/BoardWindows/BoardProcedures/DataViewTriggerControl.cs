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
    public class DataViewTriggerControl : ProcedureTriggerControl
    {
        private readonly CheckBox m_ExecuteBeforeLayouts = new CheckBox { Content = Localize.Me("Run before the layouts are refreshed"), Margin = new Thickness(0, 2, 0, 2) };

        /// <summary>
        /// Creates the dialog, showing the procedure the data view runs now.
        /// </summary>
        /// <param name="current">The procedure the data view runs now; may be null.</param>
        public DataViewTriggerControl(OnOpenCoreProcedure current)
            : base(current)
        {
            if (current != null)
                m_ExecuteBeforeLayouts.IsChecked = current.ExecuteBeforeLayouts;
            AddOption(m_ExecuteBeforeLayouts);
        }

        /// <summary>
        /// The procedure as set in the dialog; null when no procedure is picked.
        /// </summary>
        public OnOpenCoreProcedure TempOnOpenProcedure
        {
            get
            {
                var procedure = CreatePickedProcedure<OnOpenCoreProcedure>();
                if (procedure != null)
                    procedure.ExecuteBeforeLayouts = m_ExecuteBeforeLayouts.IsChecked == true;
                return procedure;
            }
        }
    }
}
