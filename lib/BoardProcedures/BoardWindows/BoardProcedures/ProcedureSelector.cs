using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardUILibrary;
using BoardUtilities.Globalization;
using Procedures;

namespace BoardWindows.BoardProcedures
{
    /// <summary>
    /// Lets the user pick a procedure: a database, then one of the procedures the server holds for
    /// it.
    /// </summary>
    public class ProcedureSelector : UserControl
    {
        /// <summary>
        /// Handles the pick of a procedure.
        /// </summary>
        /// <param name="cp">The procedure picked; null when the pick is cleared.</param>
        public delegate void NewProcedureSelectedHandler(CoreProcedure cp);

        private readonly ComboBox m_Databases = new ComboBox { Margin = new Thickness(0, 0, 0, 4) };
        private readonly ListBox m_Procedures = new ListBox { MinHeight = 80, MaxHeight = 200 };
        private bool m_IsChangingByCode;

        /// <summary>
        /// Raised when the user picks a procedure.
        /// </summary>
        public event NewProcedureSelectedHandler NewProcedureSelected;

        /// <summary>
        /// Creates the selector, offering the databases of the server.
        /// </summary>
        public ProcedureSelector()
        {
            foreach (var database in BoardContext.Current.AvailableDatabases ?? new List<string>())
                m_Databases.Items.Add(database);
            m_Databases.SelectionChanged += Databases_SelectionChanged;
            m_Procedures.SelectionChanged += Procedures_SelectionChanged;

            var panel = new StackPanel();
            panel.Children.Add(new TextBlock { Text = Localize.Me("Database"), Margin = new Thickness(0, 0, 0, 2) });
            panel.Children.Add(m_Databases);
            panel.Children.Add(new TextBlock { Text = Localize.Me("Procedure"), Margin = new Thickness(0, 0, 0, 2) });
            panel.Children.Add(m_Procedures);
            Content = panel;
        }

        /// <summary>
        /// The database whose procedures are offered; setting it lists them.
        /// </summary>
        public string DatabaseName
        {
            get { return m_Databases.SelectedItem as string; }
            set
            {
                m_IsChangingByCode = true;
                if (!string.IsNullOrEmpty(value) && !m_Databases.Items.Contains(value))
                    m_Databases.Items.Add(value);
                m_Databases.SelectedItem = string.IsNullOrEmpty(value) ? null : value;
                m_IsChangingByCode = false;
            }
        }

        /// <summary>
        /// The procedure picked; null when none is.
        /// </summary>
        public CoreProcedure SelectedProcedure
        {
            get { return m_Procedures.SelectedItem as CoreProcedure; }
        }

        /// <summary>
        /// Shows the given procedure as picked, listing the procedures of its database first when
        /// no database is chosen yet.
        /// </summary>
        public void SelectProcedure(CoreProcedure procedure)
        {
            if (procedure == null)
            {
                DeselectProcedure();
                return;
            }
            if (string.IsNullOrEmpty(DatabaseName))
                DatabaseName = procedure.DefaultDatabase;

            m_IsChangingByCode = true;
            m_Procedures.SelectedItem = m_Procedures.Items.OfType<CoreProcedure>()
                .FirstOrDefault(p => string.Equals(p.Description, procedure.Description, StringComparison.OrdinalIgnoreCase));
            m_IsChangingByCode = false;
        }

        /// <summary>
        /// Clears the pick.
        /// </summary>
        public void DeselectProcedure()
        {
            m_IsChangingByCode = true;
            m_Procedures.SelectedItem = null;
            m_IsChangingByCode = false;
        }

        private void Databases_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            bool byUser = !m_IsChangingByCode;
            m_IsChangingByCode = true;
            m_Procedures.Items.Clear();
            var database = DatabaseName;
            if (!string.IsNullOrEmpty(database))
            {
                foreach (var name in BoardServerInterface.BoardServerInterface.GetDatabaseProcedures(database))
                    m_Procedures.Items.Add(ProcedureIdentity.Create(database, name));
            }
            m_IsChangingByCode = !byUser;
        }

        private void Procedures_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_IsChangingByCode)
                return;
            var handler = NewProcedureSelected;
            if (handler != null)
                handler(SelectedProcedure);
        }
    }
}
