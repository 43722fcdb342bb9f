using System.Windows;
using System.Windows.Controls;
using BoardUtilities.Globalization;
using Procedures;

namespace BoardWindows.BoardProcedures
{
    /// <summary>
    /// The dialog that sets the procedure a pager runs when the user selects one of its members:
    /// which procedure, whether the screen is refreshed afterwards, and whether clearing the pager
    /// runs it too. The caller stores <see cref="TempOnSelectProcedure"/> when the dialog is closed
    /// with <see cref="OKButton"/>.
    /// </summary>
    public class PagerTriggerControl : ProcedureTriggerControl
    {
        private readonly CheckBox m_DisableLayoutRefresh = new CheckBox { Content = Localize.Me("Do not refresh the screen afterwards"), Margin = new Thickness(0, 2, 0, 2) };
        private readonly CheckBox m_RefreshAlsoOnReset = new CheckBox { Content = Localize.Me("Run also when the pager is cleared"), Margin = new Thickness(0, 2, 0, 2) };

        /// <summary>
        /// Creates the dialog for the given pager, showing the procedure it runs now.
        /// </summary>
        public PagerTriggerControl(IPagerWithTrigger pager)
            : base(pager == null ? null : pager.OnSelectCoreProcedure)
        {
            var current = pager == null ? null : pager.OnSelectCoreProcedure;
            if (current != null)
            {
                m_DisableLayoutRefresh.IsChecked = current.DisableLayoutRefresh;
                m_RefreshAlsoOnReset.IsChecked = current.RefreshAlsoOnReset;
            }

            AddOption(m_DisableLayoutRefresh);
            AddOption(m_RefreshAlsoOnReset);
        }

        /// <summary>
        /// The procedure as set in the dialog; null when no procedure is picked.
        /// </summary>
        public PagerTriggerCoreProcedure TempOnSelectProcedure
        {
            get
            {
                var procedure = CreatePickedProcedure<PagerTriggerCoreProcedure>();
                if (procedure != null)
                {
                    procedure.DisableLayoutRefresh = m_DisableLayoutRefresh.IsChecked == true;
                    procedure.RefreshAlsoOnReset = m_RefreshAlsoOnReset.IsChecked == true;
                }
                return procedure;
            }
        }
    }
}
