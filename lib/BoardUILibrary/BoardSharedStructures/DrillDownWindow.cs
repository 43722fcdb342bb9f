using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BoardBaseClasses;
using BoardUILibrary;
using BoardUtilities.Globalization;
using Procedures;

namespace BoardSharedStructures
{
    /// <summary>
    /// The dialog that sets what happens when the user drills down from a row of a layout: drill
    /// down by another entity, drill through to the records of a cube, go to another screen, or
    /// run procedures. In simple mode only the entity to drill by can be picked, for this drill
    /// down alone. <see cref="TrueAction"/> is the action set; when the dialog works on the first
    /// level of the layout outside simple mode, OK also keeps the action in the layout.
    /// </summary>
    public class DrillDownWindow : UserControl
    {
        private readonly Button m_OkButton = DialogLayout.CreateButton("OK", true, false);
        private readonly Button m_CancelButton = DialogLayout.CreateButton("Cancel", false, true);
        private readonly Layout m_Layout;
        private readonly bool m_SaveInLayout;
        private readonly RadioButton m_None = new RadioButton { Content = Localize.Me("No drill down") };
        private readonly RadioButton m_ByEntity = new RadioButton { Content = Localize.Me("Drill down by") };
        private readonly RadioButton m_Through = new RadioButton { Content = Localize.Me("Drill through the cube") };
        private readonly RadioButton m_Screen = new RadioButton { Content = Localize.Me("Go to the screen") };
        private readonly RadioButton m_Procedure = new RadioButton { Content = Localize.Me("Run the procedures") };
        private readonly ComboBox m_Entities = new ComboBox { DisplayMemberPath = "Description" };
        private readonly ComboBox m_Cubes = new ComboBox();
        private readonly ComboBox m_Screens = new ComboBox { DisplayMemberPath = "Value" };
        private readonly CheckBox m_ScreenSelf = new CheckBox { Content = Localize.Me("In the same tab") };
        private readonly ListBox m_Procedures = new ListBox { SelectionMode = SelectionMode.Multiple, MaxHeight = 150 };
        private readonly List<UIElement> m_AdvancedParts = new List<UIElement>();
        private bool m_IsSimpleMode;

        /// <summary>
        /// Creates the dialog for a level without an action yet.
        /// </summary>
        /// <param name="layout">The layout drilled from.</param>
        /// <param name="saveInLayout">Whether the dialog works on the first level of the layout,
        /// whose action it keeps in the layout.</param>
        public DrillDownWindow(Layout layout, bool saveInLayout)
            : this(layout, null, saveInLayout)
        {
        }

        /// <summary>
        /// Creates the dialog for a level, showing its current action.
        /// </summary>
        /// <param name="layout">The layout drilled from.</param>
        /// <param name="currentAction">The action of the level; may be null.</param>
        /// <param name="saveInLayout">Whether the dialog works on the first level of the layout,
        /// whose action it keeps in the layout.</param>
        public DrillDownWindow(Layout layout, AbstractDrillDownAction currentAction, bool saveInLayout)
        {
            m_Layout = layout;
            m_SaveInLayout = saveInLayout;
            string database = layout == null || layout.CoreLayout == null ? null : layout.CoreLayout.DatabaseName;
            var dataDictionary = string.IsNullOrEmpty(database) ? null : BoardContext.Current.GetDataDictionary(database);

            if (dataDictionary != null)
            {
                var byRow = layout.CoreLayout.ByRowIdx;
                foreach (var entity in dataDictionary.Entities_Normal__UserView.Where(e => !byRow.Contains(e.Idx)))
                    m_Entities.Items.Add(entity);
                foreach (var cube in dataDictionary.Cubes)
                    m_Cubes.Items.Add(cube);
            }

            var capsule = BoardContext.Current.CurrentCapsule;
            if (capsule != null && capsule.ScreenList != null)
            {
                foreach (System.Collections.DictionaryEntry screen in capsule.ScreenList)
                    m_Screens.Items.Add(new KeyValuePair<Guid, string>((Guid)screen.Key, (string)screen.Value));
            }

            if (!string.IsNullOrEmpty(database))
            {
                foreach (var name in BoardServerInterface.BoardServerInterface.GetDatabaseProcedures(database))
                    m_Procedures.Items.Add(ProcedureIdentity.Create(database, name));
            }

            var form = new StackPanel { Margin = new Thickness(10) };
            AddChoice(form, m_None, null, false);
            AddChoice(form, m_ByEntity, m_Entities, false);
            AddChoice(form, m_Through, m_Cubes, true);
            var screenPart = new StackPanel();
            screenPart.Children.Add(m_Screens);
            screenPart.Children.Add(m_ScreenSelf);
            AddChoice(form, m_Screen, screenPart, true);
            AddChoice(form, m_Procedure, m_Procedures, true);

            ShowAction(currentAction);
            m_OkButton.Click += OkButton_Click;
            Content = DialogLayout.Frame(form, m_OkButton, m_CancelButton);
            MinWidth = 360;
        }

        /// <summary>
        /// Confirms the action.
        /// </summary>
        public Button OkButton
        {
            get { return m_OkButton; }
        }

        /// <summary>
        /// Leaves the action as it was.
        /// </summary>
        public Button CancelButton
        {
            get { return m_CancelButton; }
        }

        /// <summary>
        /// Whether only the entity to drill by can be picked, for this drill down alone.
        /// </summary>
        public bool IsSimpleMode
        {
            get { return m_IsSimpleMode; }
            set
            {
                m_IsSimpleMode = value;
                foreach (var part in m_AdvancedParts)
                    part.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                if (value && m_ByEntity.IsChecked != true)
                    m_ByEntity.IsChecked = true;
            }
        }

        /// <summary>
        /// The action set in the dialog; null when there is none, or when the chosen kind of action
        /// lacks what it needs (an entity, a cube, a screen, a procedure).
        /// </summary>
        public AbstractDrillDownAction TrueAction
        {
            get
            {
                if (m_ByEntity.IsChecked == true && m_Entities.SelectedItem is Entity)
                    return new ContinueDrillDownAction(((Entity)m_Entities.SelectedItem).Idx, null);
                if (IsSimpleMode)
                    return null;
                if (m_Through.IsChecked == true && m_Cubes.SelectedItem is Cube)
                    return new DrillThroughDrillDownAction(((Cube)m_Cubes.SelectedItem).Idx);
                if (m_Screen.IsChecked == true && m_Screens.SelectedItem != null)
                {
                    return new GotoScreenDrillDownAction
                    {
                        ScreenGuid = ((KeyValuePair<Guid, string>)m_Screens.SelectedItem).Key,
                        Self = m_ScreenSelf.IsChecked == true
                    };
                }
                if (m_Procedure.IsChecked == true && m_Procedures.SelectedItems.Count > 0)
                {
                    var action = new ProcedureDrillDownAction();
                    action.Procedures.AddRange(m_Procedures.SelectedItems.OfType<CoreProcedure>());
                    return action;
                }
                return null;
            }
        }

        private void AddChoice(Panel form, RadioButton choice, UIElement detail, bool advanced)
        {
            choice.GroupName = "DrillDownKind";
            choice.Margin = new Thickness(0, 6, 0, 2);
            form.Children.Add(choice);
            if (advanced)
                m_AdvancedParts.Add(choice);
            if (detail == null)
                return;

            var frame = detail as FrameworkElement;
            if (frame != null)
                frame.Margin = new Thickness(20, 0, 0, 0);
            detail.IsEnabled = false;
            choice.Checked += (sender, e) => detail.IsEnabled = true;
            choice.Unchecked += (sender, e) => detail.IsEnabled = false;
            form.Children.Add(detail);
            if (advanced)
                m_AdvancedParts.Add(detail);
        }

        private void ShowAction(AbstractDrillDownAction action)
        {
            var byEntity = action as ContinueDrillDownAction;
            var through = action as DrillThroughDrillDownAction;
            var screen = action as GotoScreenDrillDownAction;
            var procedure = action as ProcedureDrillDownAction;
            if (byEntity != null)
            {
                m_ByEntity.IsChecked = true;
                m_Entities.SelectedItem = m_Entities.Items.OfType<Entity>().FirstOrDefault(e => e.Idx == byEntity.Entity);
            }
            else if (through != null)
            {
                m_Through.IsChecked = true;
                m_Cubes.SelectedItem = m_Cubes.Items.OfType<Cube>().FirstOrDefault(c => c.Idx == through.Idx);
            }
            else if (screen != null)
            {
                m_Screen.IsChecked = true;
                m_Screens.SelectedItem = m_Screens.Items.OfType<KeyValuePair<Guid, string>>().FirstOrDefault(s => s.Key == screen.ScreenGuid);
                m_ScreenSelf.IsChecked = screen.Self;
            }
            else if (procedure != null)
            {
                m_Procedure.IsChecked = true;
                foreach (var item in m_Procedures.Items.OfType<CoreProcedure>().Where(p => procedure.Procedures.Contains(p)).ToList())
                    m_Procedures.SelectedItems.Add(item);
            }
            else
            {
                m_None.IsChecked = true;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if (!m_SaveInLayout || IsSimpleMode || m_Layout == null)
                return;
            if (m_Layout.DrillDownActions == null)
                m_Layout.DrillDownActions = new DrillDownHashtable();

            var action = TrueAction;
            if (action != null)
                m_Layout.DrillDownActions.AddOrReplace(0, action);
            else if (m_Layout.DrillDownActions.ContainsKey(0))
                m_Layout.DrillDownActions.Remove(0);
        }
    }
}
