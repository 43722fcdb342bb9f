using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardClientLibrary.DataStructures;
using BoardSharedStructures;
using BoardUILibrary;
using BoardUtilities.Globalization;

namespace BoardUtilities
{
    /// <summary>
    /// The dialog that creates a member of an entity, or edits one: its code and description and,
    /// for each more aggregate entity, the member it rolls up to. When the ATO settings of the
    /// entity ask for it, the code of a new member is the next number. OK sends the member to the
    /// server; <see cref="NewElementIdx"/> is then its index.
    /// </summary>
    public class ElementBuilder : UserControl
    {
        private readonly Button m_OkButton = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_CancelButton = DialogLayout.CreateButton("Cancel", false, true);
        private readonly string m_Database;
        private readonly Entity m_Entity;
        private readonly Element m_EditedElement;
        private readonly TextBox m_Code = new TextBox();
        private readonly TextBox m_Description = new TextBox();
        private readonly TextBlock m_Message = new TextBlock { Foreground = System.Windows.Media.Brushes.Firebrick, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 6, 0, 0) };
        private readonly Dictionary<int, ComboBox> m_Parents = new Dictionary<int, ComboBox>();
        private int m_NewElementIdx;

        /// <summary>
        /// Creates the dialog for a new member.
        /// </summary>
        /// <param name="database">The database of the entity.</param>
        /// <param name="entityIdx">The entity.</param>
        /// <param name="configuration">The ATO settings of the container; may be null.</param>
        public ElementBuilder(string database, int entityIdx, ATOEntityConfigurationHashtable configuration)
            : this(database, entityIdx, null, configuration)
        {
        }

        /// <summary>
        /// Creates the dialog for a member.
        /// </summary>
        /// <param name="database">The database of the entity.</param>
        /// <param name="entityIdx">The entity.</param>
        /// <param name="element">The member to edit; null for a new one.</param>
        /// <param name="configuration">The ATO settings of the container; may be null.</param>
        public ElementBuilder(string database, int entityIdx, Element element, ATOEntityConfigurationHashtable configuration)
        {
            m_Database = database;
            m_EditedElement = element;
            var dataDictionary = BoardContext.Current.GetDataDictionary(database);
            m_Entity = dataDictionary == null ? null : dataDictionary.GetEntity(entityIdx);
            var settings = configuration != null && configuration.ContainsKey(entityIdx) ? configuration[entityIdx] : null;

            var form = new StackPanel { Margin = new Thickness(10) };
            form.Children.Add(new TextBlock { Text = m_Entity == null ? string.Empty : m_Entity.Description, FontWeight = FontWeights.Bold });
            form.Children.Add(DialogLayout.Label("Code"));
            form.Children.Add(m_Code);
            form.Children.Add(DialogLayout.Label("Description"));
            form.Children.Add(m_Description);

            if (element != null)
            {
                m_Code.Text = element.Code;
                m_Code.IsReadOnly = true;
                m_Description.Text = element.Description;
            }
            else if (settings != null && settings.Incremental)
            {
                m_Code.Text = NextCode();
                m_Code.IsReadOnly = true;
            }

            if (m_Entity != null && m_Entity.MoreAggregate != null)
            {
                foreach (var parent in m_Entity.MoreAggregate.Where(p => p.Enabled))
                {
                    var combo = new ComboBox { DisplayMemberPath = "CodeAndDesc" };
                    foreach (var member in new EntityElementsList(parent, database, string.Empty).Elements)
                        combo.Items.Add(member);
                    form.Children.Add(DialogLayout.Label(parent.Description));
                    form.Children.Add(combo);
                    m_Parents.Add(parent.Idx, combo);
                }
            }
            form.Children.Add(m_Message);

            m_Code.TextChanged += (sender, e) => Validate();
            m_Description.TextChanged += (sender, e) => Validate();
            Validate();
            m_OkButton.Click += OkButton_Click;
            Content = DialogLayout.Frame(new ScrollViewer { Content = form, VerticalScrollBarVisibility = ScrollBarVisibility.Auto }, m_OkButton, m_CancelButton);
        }

        /// <summary>
        /// Sends the member to the server.
        /// </summary>
        public Button OKButton
        {
            get { return m_OkButton; }
        }

        /// <summary>
        /// Sends nothing.
        /// </summary>
        public Button CancelButton
        {
            get { return m_CancelButton; }
        }

        /// <summary>
        /// The index of the member sent to the server; 0 when none was sent.
        /// </summary>
        public int NewElementIdx
        {
            get { return m_NewElementIdx; }
        }

        private string NextCode()
        {
            if (m_Entity == null)
                return "1";
            long highest = 0;
            foreach (var member in new EntityElementsList(m_Entity, m_Database, string.Empty).Elements)
            {
                long number;
                if (long.TryParse(member.Code, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) && number > highest)
                    highest = number;
            }
            return (highest + 1).ToString(CultureInfo.InvariantCulture);
        }

        private void Validate()
        {
            string message = string.Empty;
            if (m_Entity == null)
                message = Localize.Me("The entity is not available.");
            else if (m_Code.Text.Trim().Length == 0)
                message = Localize.Me("Type a code.");
            else if (m_EditedElement == null && new EntityElementsList(m_Entity, m_Database, m_Code.Text.Trim(), SearchOption.BeginsWith).Elements.Any(e => string.Equals(e.Code, m_Code.Text.Trim(), StringComparison.OrdinalIgnoreCase)))
                message = Localize.Me("A member with this code exists already.");
            m_Message.Text = message;
            m_OkButton.IsEnabled = message.Length == 0;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            string code = m_Code.Text.Trim();
            string description = m_Description.Text.Trim();
            try
            {
                if (m_EditedElement != null)
                {
                    BoardServerInterface.BoardServerInterface.EditElementDescription(m_Database, m_Entity.Idx, m_EditedElement.Idx, description);
                }

                var newElement = new ATONewElement
                {
                    EntityIdx = m_Entity.Idx,
                    ThisElement = m_EditedElement ?? new Element(0, code, description)
                };
                foreach (var parent in m_Parents)
                {
                    var member = parent.Value.SelectedItem as Element;
                    if (member != null)
                        newElement.MoreAggElements.Add(new ATONewElement { EntityIdx = parent.Key, ThisElement = member });
                }
                BoardServerInterface.BoardServerInterface.InsertNewElement(m_Database, newElement);

                var saved = new EntityElementsList(m_Entity, m_Database, code, SearchOption.BeginsWith).Elements
                    .FirstOrDefault(m => string.Equals(m.Code, code, StringComparison.OrdinalIgnoreCase));
                m_NewElementIdx = saved == null ? 0 : saved.Idx;
            }
            catch (Exception ex)
            {
                m_NewElementIdx = 0;
                BoardMessageBox.Show(string.Format(Localize.Me("The member could not be saved: {0}"), ex.Message));
            }
        }
    }
}
