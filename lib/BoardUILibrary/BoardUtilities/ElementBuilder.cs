using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BoardBaseClasses;
using BoardClientLibrary.DataStructures;
using BoardSharedStructures;
using BoardUILibrary;
using BoardUtilities.Globalization;

namespace BoardUtilities
{
    /// <summary>
    /// Dialog page that creates a member of an entity, or changes the description of one. A new
    /// member gets a code, a description and, for each more aggregate entity, the member it
    /// belongs to; the ATO settings of the container propose those members and may make the code
    /// count up by itself. The change is sent to the server when <see cref="OKButton"/> is
    /// clicked; <see cref="NewElementIdx"/> then tells which member was created or changed.
    /// </summary>
    public class ElementBuilder : UserControl
    {
        private readonly string _database;
        private readonly Entity _entity;
        private readonly Element _editedElement;
        private readonly ATOEntityConfigurationHashtable _atoConfiguration;
        private readonly TextBox _codeBox;
        private readonly TextBox _descriptionBox;
        private readonly TextBlock _messageBlock;
        private readonly Dictionary<Entity, ComboBox> _parentBoxes = new Dictionary<Entity, ComboBox>();
        private readonly HashSet<string> _existingCodes;

        /// <summary>
        /// Page that creates a member of entity <paramref name="entityIdx"/>.
        /// </summary>
        /// <param name="database">The database of the entity.</param>
        /// <param name="entityIdx">The entity.</param>
        /// <param name="atoConfiguration">The ATO settings of the container, by entity; may be
        /// null.</param>
        public ElementBuilder(string database, int entityIdx, ATOEntityConfigurationHashtable atoConfiguration)
            : this(database, entityIdx, null, atoConfiguration)
        {
        }

        /// <summary>
        /// Page that changes the description of <paramref name="element"/>, a member of entity
        /// <paramref name="entityIdx"/>; with a null element it creates a member.
        /// </summary>
        /// <param name="database">The database of the entity.</param>
        /// <param name="entityIdx">The entity.</param>
        /// <param name="element">The member to change, or null.</param>
        /// <param name="atoConfiguration">The ATO settings of the container, by entity; may be
        /// null.</param>
        public ElementBuilder(string database, int entityIdx, Element element, ATOEntityConfigurationHashtable atoConfiguration)
        {
            _database = database;
            _editedElement = element;
            _atoConfiguration = atoConfiguration;
            NewElementIdx = -1;

            DataDictionary dataDictionary = BoardContext.Current.GetDataDictionary(database);
            _entity = dataDictionary != null ? dataDictionary.GetEntity(entityIdx) : null;
            if (_entity == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Localize.Me("The entity {0} does not exist in the database '{1}'."), entityIdx, database), "entityIdx");
            }

            OKButton = new Button { Content = Localize.Me("OK"), IsDefault = true, MinWidth = 75, Margin = new Thickness(5) };
            CancelButton = new Button { Content = Localize.Me("Cancel"), IsCancel = true, MinWidth = 75, Margin = new Thickness(5) };
            OKButton.Click += OKButton_Click;

            _existingCodes = new HashSet<string>(
                new EntityElementsList(_entity, database, null).Elements.Where(e => e.Code != null).Select(e => e.Code.Trim()),
                StringComparer.CurrentCultureIgnoreCase);

            Grid grid = new Grid { Margin = new Thickness(10) };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            AddRow(grid, Localize.Me("Entity"), new TextBlock { Text = _entity.Extended.CapsuleWithCheckDesignMode(), FontWeight = FontWeights.Bold, VerticalAlignment = VerticalAlignment.Center });

            _codeBox = new TextBox { MinWidth = 200 };
            _descriptionBox = new TextBox { MinWidth = 200 };
            if (IsEditing)
            {
                _codeBox.Text = element.Code;
                _codeBox.IsReadOnly = true;
                _descriptionBox.Text = element.Description;
            }
            else if (GetConfiguration(entityIdx) != null && GetConfiguration(entityIdx).Incremental)
            {
                _codeBox.Text = GetNextCode();
                _codeBox.IsReadOnly = true;
            }
            _codeBox.TextChanged += (sender, args) => Validate();
            _descriptionBox.TextChanged += (sender, args) => Validate();
            AddRow(grid, Localize.Me("Code"), _codeBox);
            AddRow(grid, Localize.Me("Description"), _descriptionBox);

            if (!IsEditing && _entity.MoreAggregate_EnabledOnly != null)
            {
                foreach (Entity parent in _entity.MoreAggregate_EnabledOnly.Where(p => p != null))
                {
                    ComboBox parentBox = CreateParentBox(parent);
                    _parentBoxes.Add(parent, parentBox);
                    AddRow(grid, parent.Extended.CapsuleWithCheckDesignMode(), parentBox);
                }
            }

            _messageBlock = new TextBlock { Foreground = Brushes.Red, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 8, 0, 0) };
            Grid.SetColumnSpan(_messageBlock, 2);
            AddRow(grid, null, _messageBlock);

            Content = new ScrollViewer { Content = grid, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            Loaded += (sender, args) => (IsEditing || _codeBox.IsReadOnly ? _descriptionBox : _codeBox).Focus();
            Validate();
        }

        /// <summary>
        /// The button that sends the new member or the new description to the server.
        /// </summary>
        public Button OKButton { get; private set; }

        /// <summary>
        /// The button that closes the page without a change.
        /// </summary>
        public Button CancelButton { get; private set; }

        /// <summary>
        /// Index of the member created or changed; -1 until the change has been sent, or when it
        /// failed.
        /// </summary>
        public int NewElementIdx { get; private set; }

        private bool IsEditing
        {
            get { return _editedElement != null; }
        }

        private ATOEntityConfigurationStructure GetConfiguration(int entityIdx)
        {
            return _atoConfiguration != null && _atoConfiguration.ContainsKey(entityIdx) ? _atoConfiguration[entityIdx] : null;
        }

        /// <summary>
        /// The next code of a counting entity: one more than the highest numeric code, written
        /// with as many digits as that code.
        /// </summary>
        private string GetNextCode()
        {
            long highest = 0;
            int digits = 1;
            foreach (string code in _existingCodes)
            {
                long number;
                if (long.TryParse(code, NumberStyles.None, CultureInfo.InvariantCulture, out number) && number >= highest)
                {
                    highest = number;
                    digits = Math.Max(digits, code.Length);
                }
            }
            return (highest + 1).ToString(CultureInfo.InvariantCulture).PadLeft(digits, '0');
        }

        private ComboBox CreateParentBox(Entity parent)
        {
            List<Element> members = new EntityElementsList(parent, _database, null).Elements;
            ComboBox box = new ComboBox { ItemsSource = members, MinWidth = 200, IsTextSearchEnabled = true };
            ATOEntityConfigurationStructure configuration = GetConfiguration(parent.Idx);
            if (configuration != null && configuration.DefaultElementIdx > 0)
            {
                box.SelectedItem = members.FirstOrDefault(m => m.Idx == configuration.DefaultElementIdx);
            }
            box.SelectionChanged += (sender, args) => Validate();
            return box;
        }

        private static void AddRow(Grid grid, string label, FrameworkElement content)
        {
            int row = grid.RowDefinitions.Count;
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            if (label != null)
            {
                TextBlock labelBlock = new TextBlock { Text = label, Margin = new Thickness(0, 4, 10, 4), VerticalAlignment = VerticalAlignment.Center };
                Grid.SetRow(labelBlock, row);
                grid.Children.Add(labelBlock);
                Grid.SetColumn(content, 1);
            }
            content.Margin = new Thickness(content.Margin.Left, 4, content.Margin.Right, 4);
            Grid.SetRow(content, row);
            grid.Children.Add(content);
        }

        /// <summary>
        /// Enables OK only when the page can be sent: a description, and for a new member a code
        /// not in use and a member for every more aggregate entity.
        /// </summary>
        private void Validate()
        {
            string message = null;
            string code = _codeBox.Text.Trim();
            if (!IsEditing && code.Length == 0)
            {
                message = Localize.Me("Please insert a code.");
            }
            else if (!IsEditing && _existingCodes.Contains(code))
            {
                message = Localize.Me("A member with this code already exists.");
            }
            else if (_descriptionBox.Text.Trim().Length == 0)
            {
                message = Localize.Me("Please insert a description.");
            }
            else
            {
                Entity missing = _parentBoxes.Where(p => p.Value.SelectedItem == null).Select(p => p.Key).FirstOrDefault();
                if (missing != null)
                {
                    message = string.Format(CultureInfo.CurrentCulture, Localize.Me("Please select a member for the entity '{0}'."), missing.Extended);
                }
            }
            _messageBlock.Text = message ?? string.Empty;
            OKButton.IsEnabled = message == null;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MouseManager.SetWait();
                if (IsEditing)
                {
                    BoardServerInterface.BoardServerInterface.EditElementDescription(_database, _entity.Idx, _editedElement.Idx, _descriptionBox.Text.Trim());
                    NewElementIdx = _editedElement.Idx;
                    return;
                }

                string code = _codeBox.Text.Trim();
                ATONewElement newElement = new ATONewElement
                {
                    EntityIdx = _entity.Idx,
                    ThisElement = new Element(-1, code, _descriptionBox.Text.Trim()),
                };
                foreach (KeyValuePair<Entity, ComboBox> parent in _parentBoxes)
                {
                    newElement.MoreAggElements.Add(new ATONewElement { EntityIdx = parent.Key.Idx, ThisElement = (Element)parent.Value.SelectedItem });
                }
                BoardServerInterface.BoardServerInterface.InsertNewElement(_database, newElement);

                Element created = new EntityElementsList(_entity, _database, code, SearchOption.BeginsWith).Elements
                    .FirstOrDefault(m => string.Equals((m.Code ?? string.Empty).Trim(), code, StringComparison.CurrentCultureIgnoreCase));
                NewElementIdx = created != null ? created.Idx : -1;
            }
            catch (Exception ex)
            {
                NewElementIdx = -1;
                BoardMessageBox.Show(Localize.Me("The member could not be saved:") + "\r\n" + ex.Message, Localize.Me("Error"), MessageBoxButton.OK, MessageBoxImage.Exclamation, false);
            }
            finally
            {
                MouseManager.SetToNull();
            }
        }
    }
}
