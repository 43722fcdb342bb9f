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
    public class PagerTriggerControl : UserControl
    {
        private readonly Button m_OkButton = CreateButton("OK", true, false);
        private readonly Button m_CancelButton = CreateButton("Cancel", false, true);
        private readonly ProcedureSelector m_Selector = new ProcedureSelector { Margin = new Thickness(0, 0, 0, 6) };
        private readonly CheckBox m_DisableLayoutRefresh = new CheckBox { Content = Localize.Me("Do not refresh the screen afterwards"), Margin = new Thickness(0, 2, 0, 2) };
        private readonly CheckBox m_RefreshAlsoOnReset = new CheckBox { Content = Localize.Me("Run also when the pager is cleared"), Margin = new Thickness(0, 2, 0, 2) };

        /// <summary>
        /// Creates the dialog for the given pager, showing the procedure it runs now.
        /// </summary>
        public PagerTriggerControl(IPagerWithTrigger pager)
        {
            var current = pager == null ? null : pager.OnSelectCoreProcedure;
            if (current != null)
            {
                m_Selector.DatabaseName = current.DefaultDatabase;
                m_Selector.SelectProcedure(current);
                m_DisableLayoutRefresh.IsChecked = current.DisableLayoutRefresh;
                m_RefreshAlsoOnReset.IsChecked = current.RefreshAlsoOnReset;
            }

            var none = CreateButton("No procedure", false, false);
            none.HorizontalAlignment = HorizontalAlignment.Left;
            none.Margin = new Thickness(0, 0, 0, 6);
            none.Click += (sender, e) => m_Selector.DeselectProcedure();

            var form = new StackPanel { Margin = new Thickness(10) };
            form.Children.Add(m_Selector);
            form.Children.Add(none);
            form.Children.Add(m_DisableLayoutRefresh);
            form.Children.Add(m_RefreshAlsoOnReset);
            Content = Frame(form, m_OkButton, m_CancelButton);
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
        /// Leaves the pager as it was.
        /// </summary>
        public Button CancelButton
        {
            get { return m_CancelButton; }
        }

        /// <summary>
        /// The procedure as set in the dialog; null when no procedure is picked.
        /// </summary>
        public PagerTriggerCoreProcedure TempOnSelectProcedure
        {
            get
            {
                var picked = m_Selector.SelectedProcedure;
                if (picked == null)
                    return null;
                return new PagerTriggerCoreProcedure
                {
                    ID = picked.ID,
                    Description = picked.Description,
                    DefaultDatabase = picked.DefaultDatabase,
                    DisableLayoutRefresh = m_DisableLayoutRefresh.IsChecked == true,
                    RefreshAlsoOnReset = m_RefreshAlsoOnReset.IsChecked == true
                };
            }
        }

        /// <summary>
        /// Creates a button with the given (translated) text.
        /// </summary>
        internal static Button CreateButton(string text, bool isDefault, bool isCancel)
        {
            return new Button
            {
                Content = Localize.Me(text),
                MinWidth = 75,
                Margin = new Thickness(5, 0, 0, 0),
                Padding = new Thickness(8, 2, 8, 2),
                IsDefault = isDefault,
                IsCancel = isCancel
            };
        }

        /// <summary>
        /// Puts a form above a right-aligned row of buttons.
        /// </summary>
        internal static FrameworkElement Frame(UIElement form, params Button[] buttons)
        {
            var buttonRow = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(10) };
            foreach (var button in buttons)
                buttonRow.Children.Add(button);
            var dock = new DockPanel();
            DockPanel.SetDock(buttonRow, Dock.Bottom);
            dock.Children.Add(buttonRow);
            dock.Children.Add(form);
            return dock;
        }
    }
}
