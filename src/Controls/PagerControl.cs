using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using BoardBaseClasses;
using BoardClientLibrary;
using BoardClientLibrary.DataStructures;
using BoardServerInterface;
using BoardSharedStructures;
using BoardUtilities;
using BoardUtilities.Globalization;

namespace BoardToolbox.Controls
{
    /// <summary>
    /// The pager of a screen: it pages through the members of one entity. The member chosen, from
    /// the list or with the previous and next buttons, becomes the page of that entity in the
    /// screen's filters, the screen is refreshed, and the trigger procedure of the pager runs.
    /// Inside an active ATO container a tuner takes its place.
    /// </summary>
    public class PagerControl : AbstractPagerControl, IPagerControl, ISilverlightControlProvider
    {
        /// <summary>
        /// Cached entities with fewer members than this are paged through a simple list; larger
        /// ones select several members.
        /// </summary>
        public const int MAX_ITEMS_SIMPLE_MODE = 1000;

        private readonly ComboBox m_ElementsCombo;
        private readonly Button m_PreviousButton;
        private readonly Button m_NextButton;
        private readonly Button m_AllButton;
        private readonly TextBlock m_EntityLabel;
        [NonSerialized]
        private bool m_IgnoreComboSelection;
        private BoardConfigurationControlCollection m_RibbonConfigurationControls;
        private BoardConfigurationControlCollection m_WindowConfigurationControls;

        /// <summary>
        /// Creates the pager: its entity label, the previous and next buttons and the members list.
        /// </summary>
        public PagerControl()
        {
            ConfigurationProperties = new PagerControlConfigurationProperties();

            m_EntityLabel = new TextBlock { Margin = new Thickness(2), VerticalAlignment = VerticalAlignment.Center };
            m_PreviousButton = new Button { Content = "<", Margin = new Thickness(2), ToolTip = Localize.Me("Previous member") };
            m_PreviousButton.Click += (sender, e) => MoveToPreviousElement();
            m_NextButton = new Button { Content = ">", Margin = new Thickness(2), ToolTip = Localize.Me("Next member") };
            m_NextButton.Click += (sender, e) => MoveToNextElement();
            m_AllButton = new Button { Content = Localize.Me("All"), Margin = new Thickness(2), ToolTip = Localize.Me("All members") };
            m_AllButton.Click += (sender, e) => ClearElement();
            m_ElementsCombo = new ComboBox { Margin = new Thickness(2), IsEditable = false };
            m_ElementsCombo.SelectionChanged += ElementsCombo_SelectionChanged;
            m_ElementsCombo.DropDownOpened += ElementsCombo_DropDownOpened;

            // The parts follow the font of the settings, whichever settings object the control
            // holds.
            foreach (Control part in new Control[] { m_PreviousButton, m_NextButton, m_AllButton, m_ElementsCombo })
            {
                part.SetBinding(Control.FontFamilyProperty, new Binding("ConfigurationProperties.FontFamily") { Source = this });
                part.SetBinding(Control.FontSizeProperty, new Binding("ConfigurationProperties.FontSize") { Source = this });
                part.SetBinding(Control.FontStyleProperty, new Binding("ConfigurationProperties.FontStyle") { Source = this });
                part.SetBinding(Control.FontWeightProperty, new Binding("ConfigurationProperties.FontWeight") { Source = this });
                part.SetBinding(Control.ForegroundProperty, new Binding("ConfigurationProperties.Foreground") { Source = this });
            }

            var panel = new DockPanel { LastChildFill = true };
            DockPanel.SetDock(m_EntityLabel, Dock.Left);
            DockPanel.SetDock(m_PreviousButton, Dock.Left);
            DockPanel.SetDock(m_AllButton, Dock.Right);
            DockPanel.SetDock(m_NextButton, Dock.Right);
            panel.Children.Add(m_EntityLabel);
            panel.Children.Add(m_PreviousButton);
            panel.Children.Add(m_AllButton);
            panel.Children.Add(m_NextButton);
            panel.Children.Add(m_ElementsCombo);
            Content = panel;

            RefreshComboItemTemplate();
            RefreshParts();
        }

        #region Properties

        /// <summary>
        /// The settings of the pager.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PagerControlConfigurationProperties PagerConfigurationProperties
        {
            get { return (PagerControlConfigurationProperties)ConfigurationProperties; }
        }

        /// <summary>
        /// The ribbon panels of the pager, before those of every control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get
            {
                if (m_RibbonConfigurationControls == null)
                {
                    m_RibbonConfigurationControls = new BoardConfigurationControlCollection()
                    {
                        new PagerCoreSettingsConfigurator(),
                        new PagerExtraSettingsConfigurator(),
                        new FontConfiguration()
                    };
                    m_RibbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                }
                return m_RibbonConfigurationControls;
            }
        }

        /// <summary>
        /// The configuration window's pages of the pager, before those of every control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                if (m_WindowConfigurationControls == null)
                {
                    m_WindowConfigurationControls = new BoardConfigurationControlCollection()
                    {
                        new PagerCoreSettingsConfigurator(),
                        new PagerExtraSettingsConfigurator(),
                        new FontConfiguration()
                    };
                    m_WindowConfigurationControls.AddRange(base.WindowConfigurationControls);
                }
                return m_WindowConfigurationControls;
            }
        }

        /// <summary>
        /// Whether the pager offers "all members", as its settings say.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool NoAll
        {
            get { return PagerConfigurationProperties.NoAll; }
        }

        /// <summary>
        /// Whether the pager selects several members, as its settings say.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool MultiElement
        {
            get { return PagerConfigurationProperties.MultiElement; }
        }

        /// <summary>
        /// The name of the control shown to the user.
        /// </summary>
        public override string GetObjectFriendlyName
        {
            get { return Localize.Me("Pager"); }
        }

        #endregion

        #region Members of the entity

        /// <summary>
        /// Loads the members of the entity into the list; for a cached entity, those the screen's
        /// filters leave reachable are marked active.
        /// </summary>
        public void RefreshAvailableElements()
        {
            PagerControlConfigurationProperties properties = PagerConfigurationProperties;
            Entity entity = properties.SelectedEntity;
            string database = properties.SelectedDatabase;
            if (entity == null || string.IsNullOrEmpty(database) || BoardContext.Current.AvailableDatabases == null
                || !BoardContext.Current.AvailableDatabases.Contains(database))
            {
                ResetAvailableElements();
                return;
            }

            MouseManager.SetWait();
            try
            {
                ClientFilters screenFilters = CurrentScreenFilters == null ? new ClientFilters() : Cloner.Clone(CurrentScreenFilters);
                var elementsList = new EntityElementsList(entity, database, string.Empty, SearchOption.BeginsWith)
                {
                    // A cached entity lists every member; the others are read under the screen's
                    // filters.
                    ClientFilters = entity.Caching ? new ClientFilters() : screenFilters
                };
                List<Element> elements = elementsList.Elements ?? new List<Element>();
                HashSet<int> activeIdx = entity.Caching ? GetActiveElementsIdx(entity, database, screenFilters, elementsList, elements) : null;
                DisplayEnum displayMode = GetDisplayMode(PagerConfigurationProperties.DisplayMode, entity);

                var toDisplay = new List<ElementToDisplay>();
                for (int i = 0; i < elements.Count; i++)
                {
                    if (elements[i] == null)
                        continue;
                    toDisplay.Add(new ElementToDisplay(elements[i], activeIdx == null || activeIdx.Contains(elements[i].Idx), i) { DisplayMode = displayMode });
                }
                properties.Elements = new ReadOnlyCollection<ElementToDisplay>(toDisplay);
            }
            finally
            {
                MouseManager.SetToNull();
            }
            RefreshParts();
        }

        /// <summary>
        /// Empties the list and the selection; the members are read again when the list opens.
        /// </summary>
        public void ResetAvailableElements()
        {
            PagerControlConfigurationProperties properties = PagerConfigurationProperties;
            properties.Elements = new ReadOnlyCollection<ElementToDisplay>(new List<ElementToDisplay>());
            properties.SelectedElementsIdx.Clear();
            properties.TunedElementIdx = -1;
            properties.NotifySelectedElementsChanged();
            RefreshParts();
        }

        /// <summary>
        /// The members the screen's filters leave reachable, without the page of this pager; null
        /// when the server does not say.
        /// </summary>
        private static HashSet<int> GetActiveElementsIdx(Entity entity, string database, ClientFilters screenFilters, EntityElementsList elementsList, List<Element> elements)
        {
            screenFilters.RemovePageSelection(database, entity.Idx);
            ClientFilters filters = screenFilters.ConvertPagesIntoSelects(screenFilters);

            SelectResponse response = BoardServerInterface.BoardServerInterface.ExecuteSelection(filters, database);
            if (response == null || response.ServerFilters == null)
                return null;
            var filter = response.ServerFilters.GetSelectionFilter(database, entity.Idx);
            if (filter == null)
                return null;
            return new HashSet<int>((elementsList.GetActiveElements(filter, elements) ?? new List<Element>()).Select(e => e.Idx));
        }

        /// <summary>
        /// Shows the members in the list by code, description or both, as the settings say.
        /// </summary>
        public void RefreshComboItemTemplate()
        {
            PagerControlConfigurationProperties properties = PagerConfigurationProperties;
            DisplayEnum displayMode = GetDisplayMode(properties.DisplayMode, properties.SelectedEntity);
            foreach (ElementToDisplay element in properties.Elements)
            {
                element.DisplayMode = displayMode;
            }
            m_ElementsCombo.DisplayMemberPath = GetDisplayMemberPath(displayMode);
            m_ElementsCombo.Items.Refresh();
        }

        private static DisplayEnum GetDisplayMode(CodeDesc displayMode, Entity entity)
        {
            switch (displayMode)
            {
                case CodeDesc.Code:
                    return DisplayEnum.Code;
                case CodeDesc.Desc:
                case CodeDesc.Description:
                    return DisplayEnum.Desc;
                case CodeDesc.CodeAndDesc:
                case CodeDesc.CodeAndDescription:
                    return DisplayEnum.CodeAndDesc;
                default:
                    // The entity's own way of showing its members.
                    return entity != null && entity.CoreEntity != null ? entity.CoreEntity.Display : DisplayEnum.Code;
            }
        }

        private static string GetDisplayMemberPath(DisplayEnum displayMode)
        {
            switch (displayMode)
            {
                case DisplayEnum.Desc:
                case DisplayEnum.Description:
                    return "Description";
                case DisplayEnum.CodeAndDesc:
                case DisplayEnum.CodeAndDescription:
                    return "CodeAndDesc";
                default:
                    return "Code";
            }
        }

        private static string GetElementText(Element element, DisplayEnum displayMode)
        {
            switch (displayMode)
            {
                case DisplayEnum.Desc:
                case DisplayEnum.Description:
                    return element.Description ?? element.Code;
                case DisplayEnum.CodeAndDesc:
                case DisplayEnum.CodeAndDescription:
                    return element.CodeAndDesc;
                default:
                    return element.Code;
            }
        }

        /// <summary>
        /// The selected members as text, joined by <paramref name="separator"/>; with
        /// <paramref name="maxItems"/> at zero or more, the members after the first
        /// <paramref name="maxItems"/> are shown as "...".
        /// </summary>
        public static string GetElementsString(List<int> selectedElementsIdx, ReadOnlyCollection<ElementToDisplay> elements, Entity entity, CodeDesc displayMode, string separator, int maxItems)
        {
            if (selectedElementsIdx == null || elements == null)
                return string.Empty;

            DisplayEnum mode = GetDisplayMode(displayMode, entity);
            var texts = new List<string>();
            foreach (int idx in selectedElementsIdx)
            {
                ElementToDisplay element = elements.FirstOrDefault(e => e.Idx == idx);
                if (element != null)
                    texts.Add(GetElementText(element, mode));
            }

            var builder = new StringBuilder();
            int shown = maxItems >= 0 ? Math.Min(maxItems, texts.Count) : texts.Count;
            for (int i = 0; i < shown; i++)
            {
                if (i > 0)
                    builder.Append(separator);
                builder.Append(texts[i]);
            }
            if (shown < texts.Count)
            {
                builder.Append(separator);
                builder.Append("...");
            }
            return builder.ToString();
        }

        #endregion

        #region Selection

        /// <summary>
        /// Chooses the first page: without a selection, and when the pager offers no "all
        /// members", the member at the initial position of the settings (the first by default).
        /// </summary>
        public void SelectInitialElement()
        {
            PagerControlConfigurationProperties properties = PagerConfigurationProperties;
            if (properties.SelectedElementsIdx.Count > 0 || properties.TunedElementIdx > 0)
            {
                SynchronizeCombo();
                return;
            }
            if (!properties.NoAll || properties.Elements.Count == 0)
                return;

            int position = properties.InitialSelectedElementIdx;
            if (position < 0 || position >= properties.Elements.Count)
                position = 0;
            properties.SingleSelectedElement = properties.Elements[position];
        }

        /// <summary>
        /// Takes the page off: the pager shows all members.
        /// </summary>
        public void ClearElement()
        {
            PagerControlConfigurationProperties properties = PagerConfigurationProperties;
            properties.SelectedElementsIdx.Clear();
            properties.TunedElementIdx = -1;
            properties.NotifySelectedElementsChanged();
            RunTrigger();
        }

        protected override void SelectedItemChanged(PagerActionEnum action, bool checkForTrigger)
        {
            if (checkForTrigger)
                RunTrigger();
        }

        protected override void ConfigurationPropertiesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ConfigurationPropertiesPropertyChanged(sender, e);
            switch (e.PropertyName)
            {
                case "SelectedDatabase":
                case "SelectedEntity":
                    if (m_AreEventsInitialized)
                    {
                        if (PagerConfigurationProperties.SelectedEntity != null && PagerConfigurationProperties.SelectedEntity.Caching)
                            RefreshAvailableElements();
                        else
                            ResetAvailableElements();
                    }
                    RefreshParts();
                    break;
                case "DisplayMode":
                    RefreshComboItemTemplate();
                    break;
                case "Elements":
                    m_ElementsCombo.ItemsSource = PagerConfigurationProperties.Elements;
                    SynchronizeCombo();
                    break;
                case "SelectedElementsIdx":
                    // Emptied: without "all members" the pager goes back to its first page.
                    if (PagerConfigurationProperties.SelectedElementsIdx.Count == 0 && PagerConfigurationProperties.NoAll && m_AreEventsInitialized)
                        SelectInitialElement();
                    break;
                case "SingleSelectedElement":
                    SynchronizeCombo();
                    ApplyPageToScreen();
                    break;
                case "NoAll":
                case "ShowNavigation":
                case "ShowEntityName":
                case "ShowDbName":
                    RefreshParts();
                    break;
            }
        }

        private void ElementsCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_IgnoreComboSelection)
                return;
            var element = m_ElementsCombo.SelectedItem as Element;
            if (element == null)
                return;
            PagerControlConfigurationProperties properties = PagerConfigurationProperties;
            if (properties.SingleSelectedElement != null && properties.SingleSelectedElement.Idx == element.Idx)
                return;
            properties.TunedElementIdx = -1;
            properties.SingleSelectedElement = element;
            RunTrigger();
        }

        private void ElementsCombo_DropDownOpened(object sender, EventArgs e)
        {
            // The members of a non-cached entity are read when the user first opens the list.
            if (PagerConfigurationProperties.Elements.Count == 0 && PagerConfigurationProperties.SelectedEntity != null)
                RefreshAvailableElements();
        }

        private void SynchronizeCombo()
        {
            m_IgnoreComboSelection = true;
            try
            {
                m_ElementsCombo.ItemsSource = PagerConfigurationProperties.Elements;
                Element selected = PagerConfigurationProperties.SingleSelectedElement;
                m_ElementsCombo.SelectedItem = selected == null ? null : PagerConfigurationProperties.Elements.FirstOrDefault(e => e.Idx == selected.Idx);
            }
            finally
            {
                m_IgnoreComboSelection = false;
            }
        }

        /// <summary>
        /// Writes the chosen member as the page of the entity into the screen's filters (or takes
        /// the page off) and refreshes the screen.
        /// </summary>
        private void ApplyPageToScreen()
        {
            PagerControlConfigurationProperties properties = PagerConfigurationProperties;
            Entity entity = properties.SelectedEntity;
            if (!m_AreEventsInitialized || entity == null || !BoardContext.Current.DoesTheScreenExist(OwnerScreen))
                return;

            ClientFilters filters = CurrentScreenFilters;
            if (filters == null)
                return;

            string database = properties.SelectedDatabase;
            filters.RemovePageSelection(database, entity.Idx);
            Element element = properties.SingleSelectedElement;
            if (element != null)
            {
                ClientFilters.ConvertTunersIntoPages(filters, new List<TunerElement> { new TunerElement(database, entity, element) });
            }
            WorkspaceCommands.RefreshScreen.Execute(new ScreenEventArgs(OwnerScreen, ID, database), this);
        }

        /// <summary>
        /// Runs the procedure the pager triggers on a change of page.
        /// </summary>
        private void RunTrigger()
        {
            Procedures.PagerTriggerCoreProcedure procedure = PagerConfigurationProperties.OnSelectCoreProcedure;
            if (procedure == null || !CanRunTrigger() || !BoardContext.Current.DoesTheScreenExist(OwnerScreen))
                return;
            if (PagerConfigurationProperties.SingleSelectedElement == null && !procedure.RefreshAlsoOnReset)
                return;
            Procedures.ClientProcedureRunner.RunProcedure(procedure, CurrentScreenFilters, GetMyATOContainer(), false, true);
        }

        /// <summary>
        /// Shows the parts of the pager its settings ask for.
        /// </summary>
        private void RefreshParts()
        {
            PagerControlConfigurationProperties properties = PagerConfigurationProperties;
            Visibility navigation = properties.ShowNavigation ? Visibility.Visible : Visibility.Collapsed;
            m_PreviousButton.Visibility = navigation;
            m_NextButton.Visibility = navigation;
            m_AllButton.Visibility = properties.NoAll ? Visibility.Collapsed : Visibility.Visible;

            var label = new StringBuilder();
            if (properties.ShowDbName && !string.IsNullOrEmpty(properties.SelectedDatabase))
                label.Append(properties.SelectedDatabase);
            Entity entity = properties.SelectedEntity;
            if (properties.ShowEntityName && entity != null)
            {
                if (label.Length > 0)
                    label.Append(" - ");
                label.Append(entity.Description);
            }
            m_EntityLabel.Text = label.ToString();
            m_EntityLabel.Visibility = label.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        /// <summary>
        /// Wires the control's events, loads the members of a cached entity and chooses the first
        /// page.
        /// </summary>
        public override void ControlEventsInitialization()
        {
            base.ControlEventsInitialization();
            if (PagerConfigurationProperties.SelectedEntity != null && PagerConfigurationProperties.SelectedEntity.Caching)
                RefreshAvailableElements();
            SelectInitialElement();
        }

        /// <summary>
        /// A pasted pager, or one made from a tuner, loads its members and chooses its first page.
        /// </summary>
        public override void OnPaste()
        {
            base.OnPaste();
            RefreshAvailableElements();
            RefreshComboItemTemplate();
            SelectInitialElement();
        }

        /// <summary>
        /// Lets go of the members list.
        /// </summary>
        public override void Dispose()
        {
            m_ElementsCombo.SelectionChanged -= ElementsCombo_SelectionChanged;
            m_ElementsCombo.DropDownOpened -= ElementsCombo_DropDownOpened;
            m_ElementsCombo.ItemsSource = null;
            base.Dispose();
        }

        #region Web client

        /// <summary>
        /// Makes the web client's copy of the pager, with its members, runs its layout and adds it
        /// to <paramref name="targetList"/>; returns the copy.
        /// </summary>
        public TransitToolboxControl AddSilverlightControl(List<TransitToolboxControl> targetList, ClientFilters clientFilters, ServerFilters serverFilters,
            BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback,
            Guid masterObjectGuid, Screen scr)
        {
            var transitPager = new TransitPager(this, masterObjectGuid);
            if (PagerConfigurationProperties.Elements.Count == 0)
                RefreshAvailableElements();
            getSilverlightPager(targetList, clientFilters, serverFilters, layoutResults, ExecuteLayoutCallback, masterObjectGuid, scr,
                transitPager.PagerConfigurationProperties, PagerConfigurationProperties, PagerConfigurationProperties.DisplayMode);
            ExecuteLayoutAndAddSilverlightControl(transitPager, targetList, layoutResults, ExecuteLayoutCallback);
            return transitPager;
        }

        /// <summary>
        /// Fills the web form of a pager (or of a tuner) from its settings: entity, members with
        /// the ones the selection leaves reachable, chosen members, labels and trigger.
        /// </summary>
        public static void getSilverlightPager(List<TransitToolboxControl> targetList, ClientFilters clientFilters, ServerFilters serverFilters,
            BoardLayoutDirectProxyResult layoutResults, Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback,
            Guid masterObjectGuid, Screen scr, TransitPagerConfigurationProperties target, AbstractPagerControlConfigurationProperties source, CodeDesc displayMode)
        {
            Entity entity = source.SelectedEntity;
            string database = source.SelectedDatabase;
            DisplayEnum mode = GetDisplayMode(displayMode, entity);

            target.OnSelectCoreProcedure = source.OnSelectCoreProcedure;
            target.SelectedDatabase = database;
            target.SelectedEntityIdx = source.SelectedEntityIdx;
            target.ShowDbName = source.ShowDbName;
            target.ShowEntityName = source.ShowEntityName;
            target.ShowNavigation = source.ShowNavigation;
            target.DisplayModeToUse = mode;
            target.EntityName = entity == null ? string.Empty : entity.Description;
            target.IsEntityCached = entity != null && entity.Caching;

            var pagerProperties = source as PagerControlConfigurationProperties;
            target.NoAll = pagerProperties == null || pagerProperties.NoAll;
            target.MultiElement = pagerProperties != null && pagerProperties.MultiElement;
            target.PeriodOption = pagerProperties == null ? default(DynabarPeriodOptionsEnum) : pagerProperties.PeriodOption;

            // Members the server selection leaves out are sent as inactive.
            HashSet<int> activeIdx = null;
            if (entity != null && serverFilters != null)
            {
                var filter = serverFilters.GetSelectionFilter(database, entity.Idx);
                if (filter != null)
                {
                    var elementsList = new EntityElementsList(entity, database, string.Empty, SearchOption.BeginsWith) { ClientFilters = clientFilters };
                    List<Element> all = source.GetElementsList().OfType<Element>().ToList();
                    activeIdx = new HashSet<int>((elementsList.GetActiveElements(filter, all) ?? new List<Element>()).Select(e => e.Idx));
                }
            }

            List<Element> elements = source.GetElementsList().OfType<Element>().ToList();
            target.AllElements = elements.Select(e => new TransitEntityMember(e, mode, activeIdx == null || activeIdx.Contains(e.Idx))).ToList();
            Element selected = source.SingleSelectedElement;
            target.SingleSelectedElement = selected == null ? null : new TransitEntityMember(selected, mode, activeIdx == null || activeIdx.Contains(selected.Idx));
            target.SelectedElements = new List<int>(source.SelectedElementsIdx);

            var toDisplay = new ReadOnlyCollection<ElementToDisplay>(elements.Select((e, i) => e as ElementToDisplay ?? new ElementToDisplay(e, true, i)).ToList());
            target.DescriptionLabel = GetElementsString(target.SelectedElements, toDisplay, entity, displayMode, "; ", 3);

            target.ActiveCountLabel = string.Empty;
            if (entity != null && entity.CoreEntity != null && clientFilters != null && clientFilters.ActiveCountPages.ContainsKey(database)
                && clientFilters.ActiveCountPages[database].ContainsKey(entity.Idx))
            {
                target.ActiveCountLabel = "{" + clientFilters.ActiveCountPages[database][entity.Idx] + "/" + entity.CoreEntity.ItemNumber + "}";
            }
        }

        #endregion
    }
}
