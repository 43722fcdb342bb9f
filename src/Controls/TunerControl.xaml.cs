/*
 * A WPF pager control that lets the user pick one element of a chosen entity in a chosen database,
 * through a code combo and a description combo that stay in sync. It builds the list of candidates
 * in GetFilteredElements. That method combines the screen filters, this control's own
 * ClientFilters and the selections of other tuners in an active ATO container, and marks each
 * element active or not. Changes to the configuration properties arrive in
 * TunerConfigurationPropertiesPropertyChanged, which reloads the list, syncs the combos, refreshes
 * peer tuners, resets the container and may run an on-select procedure. Four private flags
 * coordinate programmatic and user-driven updates, and nothing is loaded until m_ReadyToGo is set
 * by ControlEventsInitialization or AddSilverlightControl.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;
using System.Collections;
using BoardClientLibrary;
using BoardBaseClasses;
using BoardClientLibrary.DataStructures;
using BoardServerInterface;
using BoardServerInterface.ServerActions;
using BoardSharedStructures;
using BoardSharedStructures.BoardBaseClasses;
using BoardUILibrary;
using BoardUtilities;
using BoardUtilities.Globalization;
using System.ComponentModel;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using System.Linq;
using System.Windows.Threading;
using BoardCapsuleManager;
using BoardSelectionConfigurator;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using ViewModelUtils;


namespace BoardToolbox.Controls
{
    public sealed partial class TunerControl :  AbstractPagerControl, ITunerControl, ITunerState
    {
        /// <summary>
        /// The four routed commands are static, so all instances share them; each instance binds
        /// them to its own handlers in AttachCommands, and the public properties further down hand
        /// them out.
        /// </summary>
        private static readonly RoutedCommand newMemberCommand = new RoutedCommand("NewMemberCommand", typeof(TunerControl));
        private static readonly RoutedCommand resetCommand = new RoutedCommand("ResetCommand", typeof(TunerControl));
        private static readonly RoutedCommand editMemberCommand = new RoutedCommand("EditMemberCommand", typeof(TunerControl));
        private static readonly RoutedCommand editMemberDescriptionCommand = new RoutedCommand("EditMemberDescriptionCommand", typeof(TunerControl));

        /// <summary>
        /// Both collections are built on first read and then cached, so each control creates its
        /// configurator instances only once.
        /// </summary>
        private BoardConfigurationControlCollection _ribbonConfigurationControls;
        private BoardConfigurationControlCollection _windowConfigurationControls;

        //AbstractPagerControl overrides
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection RibbonConfigurationControls
        {
            get
            {
                if (_ribbonConfigurationControls == null)
                {
                    // The three tuner-specific configurators come first and the base entries are
                    // appended after them; if the base supplies two entries, the collection ends
                    // up with five.
                    _ribbonConfigurationControls = new BoardConfigurationControlCollection()
                    {
                        new PagerCoreSettingsConfigurator(),
                        new TunerExtraSettingsConfigurator(),
                        new FontConfiguration()
                    };
                    // AddRange runs only on the first read, so the base entries are not appended
                    // again on later reads.
                    _ribbonConfigurationControls.AddRange(base.RibbonConfigurationControls);
                }
                return _ribbonConfigurationControls;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BoardConfigurationControlCollection WindowConfigurationControls
        {
            get
            {
                if (_windowConfigurationControls == null)
                {
                    // Same layout as the ribbon collection: three tuner configurators first, then
                    // the base window configurators.
                    _windowConfigurationControls = new BoardConfigurationControlCollection()
                    {
                        new PagerCoreSettingsConfigurator(),
                        new TunerExtraSettingsConfigurator(),
                        new FontConfiguration()
                    };
                    _windowConfigurationControls.AddRange(base.WindowConfigurationControls);
                }
                return _windowConfigurationControls;
            }
        }

        //Properties
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TunerControlConfigurationProperties TunerConfigurationProperties
        {
            get
            {
                // The constructor installs a TunerControlConfigurationProperties, so this cast
                // holds; assigning any other ControlConfigurationProperties subtype through the
                // base setter would make this getter throw InvalidCastException.
                return (TunerControlConfigurationProperties)ConfigurationProperties;
            }
            set
            {
                ConfigurationProperties = value;
                // The inner assignment already raises a change for ConfigurationProperties; this
                // line adds a second notification under this property's own name.
                NotifyPropertyChanged(Utils.GetName<TunerControl>(p => p.TunerConfigurationProperties));
            }
        }
        //Replaces the base property without breaking binding
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public override ControlConfigurationProperties ConfigurationProperties
        {
            get
            {
				return base.ConfigurationProperties;
            }
            set
            {              
                // Unhooks the handler from the outgoing object before the swap, so a replaced
                // properties object can no longer drive this control. The current value must be
                // non-null even on the first assignment in the constructor.
                base.ConfigurationProperties.PropertyChanged -= TunerConfigurationPropertiesPropertyChanged;
                base.ConfigurationProperties = value;
                // Hooks the new object, so every later property change runs
                // TunerConfigurationPropertiesPropertyChanged.
                base.ConfigurationProperties.PropertyChanged += TunerConfigurationPropertiesPropertyChanged;
                NotifyPropertyChanged(Utils.GetName<TunerControl>(x => x.ConfigurationProperties));
            }
        }

        /// <summary>
        /// Returns null whenever the control has no ATO container; every caller checks for null
        /// before indexing it.
        /// </summary>
        private ATOEntityConfigurationHashtable ATOConfiguration
        {
            get
            {
                IATOContainer currentContainer = GetMyATOContainer();
                if (currentContainer != null)
                    return currentContainer.ATOEntityConfiguration;
                return null;
            }
        }

        public RoutedCommand NewMemberCommand
        {
            get { return newMemberCommand; }
        }

        public RoutedCommand ResetCommand
        {
            get { return resetCommand; }
        }

        public RoutedCommand EditMemberCommand
        {
            get { return editMemberCommand; }
        }

        public RoutedCommand EditMemberDescriptionCommand
        {
            get { return editMemberDescriptionCommand; }
        }

        /// <summary>
        /// Undoes every subscription made in the constructor, in OnInitialized and in the
        /// ConfigurationProperties setter, and drops the bindings added by AttachCommands, before
        /// the base cleanup runs.
        /// </summary>
        public override void Dispose()
        {
            Messenger.Default.Unregister<DataEntryMessage>(this);
            base.ConfigurationProperties.PropertyChanged -= TunerConfigurationPropertiesPropertyChanged;
            CodeCombo.SelectionChangedByUser -= Combo_SelectionChanged;
            DescCombo.SelectionChangedByUser -= Combo_SelectionChanged;
            CodeCombo.DropDownClosed -= CodeCombo_DropDownClosed;
            DescCombo.DropDownClosed -= CodeCombo_DropDownClosed;
            CommandBindings.Clear();
            base.Dispose();
        }

        //Constructor
        public TunerControl()
        {
            // The ATO entries are added only when the context menu already has items. The first
            // item must be a Menu, or the cast below throws.
            if (ContextMenu == null)
            {
                ContextMenu = new ActiproSoftware.Windows.Controls.Ribbon.Controls.ContextMenu();
            }
            if (ContextMenu.Items != null && ContextMenu.Items.Count > 0)
            {
                ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu showCentralMenu = (ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu)ContextMenu.Items[0];
                
                ActiproSoftware.Windows.Controls.Ribbon.Controls.Button atoMenu = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
                atoMenu.SetBinding(VisibilityProperty, Utils.EditModeMenuItemBinding);
                atoMenu.Label = Localize.Me("ATO Configuration");
                atoMenu.ImageSourceSmall = BoardClientUtils.GetImageFromPath("pack://application:,,,/BoardUILibrary;component/Images/WorkspaceIcons/32/Config.png");
                atoMenu.Click += atoConfigurationClick;
                // Inserting at Count - 1 puts the new item just before the existing last item.
                // With items [a, b, c], this gives [a, b, ato, c], and the separator then gives
                // [a, b, ato, separator, c].
                showCentralMenu.Items.Insert(showCentralMenu.Items.Count - 1, atoMenu);
                
                ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator separator = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator();
                separator.SetBinding(VisibilityProperty, Utils.EditModeMenuItemBinding);
                showCentralMenu.Items.Insert(showCentralMenu.Items.Count - 1, separator);
            }

            // Must run before InitializeComponent, so that whatever the markup wires up sees the
            // tuner-specific properties object with its PropertyChanged handler already attached.
            ConfigurationProperties = new TunerControlConfigurationProperties();

            InitializeComponent();

            // The code combo filters by code prefix and the description combo by description
            // substring, but both share the same selection and drop-down-closed handlers.
            CodeCombo.FilterCallback = CodeCombo_KeyUp;
            CodeCombo.SelectionChangedByUser += Combo_SelectionChanged;
            CodeCombo.DropDownClosed += CodeCombo_DropDownClosed;

            DescCombo.FilterCallback = DescCombo_KeyUp;
            DescCombo.SelectionChangedByUser += Combo_SelectionChanged;
            DescCombo.DropDownClosed += CodeCombo_DropDownClosed;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            // Disables the main border while any data entry is active on the same owner screen.
            // For example, a counter of 2 disables it and 0 enables it again. Dispose unregisters
            // the message.
            Messenger.Default.Register<DataEntryMessage>(this, m =>
            {
                if (m.OwnerScreen == this.OwnerScreen)
                    MainBorder.IsEnabled = m.ActiveDataEntryCounter == 0;
            });
        }

        /// <summary>
        /// Runs when either combo closes. If free text sits in the description combo with no
        /// matching item, the last selected item is restored. Otherwise the SingleSelectedElement
        /// change is replayed, because the change handler skips all of its work while a drop-down
        /// is open.
        /// </summary>
        void CodeCombo_DropDownClosed(object sender, EventArgs e)
        {
            if (DescCombo.SelectedItem == null && !string.IsNullOrEmpty(DescCombo.Text))
            {
                DescCombo.SelectedItem = DescCombo.LastSelectedItem;
            }
            else
            {
                TunerConfigurationPropertiesPropertyChanged(this, new PropertyChangedEventArgs("SingleSelectedElement"));
            }
        }

        /// <summary>
        /// The configuration window opens only for an active container and gets that container's
        /// tuners and current configuration; the result is applied in win_WindowClosed.
        /// </summary>
        private void atoConfigurationClick(object sender, ExecuteRoutedEventArgs e)
        {
            IATOContainer currentContainer = GetMyATOContainer();
            if (currentContainer != null && currentContainer.IsActive)
            {
                BoardUILibrary.ATOEntityConfiguration configWin = new BoardUILibrary.ATOEntityConfiguration(currentContainer.Tuners, currentContainer.ATOEntityConfiguration, this);
                BoardModalWindow mw = new BoardModalWindow(configWin, configWin.GetButtons());
                mw.WindowClosed += win_WindowClosed;
                mw.ShowDialog(800, 600);
            }
        }

        /// <summary>
        /// Unsubscribes first, so the handler cannot pile up across repeated openings. The edited
        /// configuration replaces the container's only when the OK button closed the dialog; any
        /// other close discards it.
        /// </summary>
        void win_WindowClosed(object sender, DialogCloseEventArgs e)
        {
            ((BoardModalWindow)sender).WindowClosed -= win_WindowClosed;

            if (e.ClickedClosingButton == ((BoardUILibrary.ATOEntityConfiguration)e.DialogContent).ButtonOK)
            {
                IATOContainer currentContainer = GetMyATOContainer();
                currentContainer.ATOEntityConfiguration = ((BoardUILibrary.ATOEntityConfiguration)e.DialogContent).Configuration;
            }
        }

        protected override void SetMainBackground(Brush background)
        {
            // The background goes to the inner border, not to the control itself.
            MainBorder.Background = background;
        }
                
        public override void ControlEventsInitialization()
        {
            base.ControlEventsInitialization();
            // GetFilteredElements returns an empty list until this flag is true, so the flag must
            // be set before the first load below. A null changedTuner is passed to
            // PagerUtils.CanUseTuner for each peer tuner.
            m_ReadyToGo = true;
            TunerConfigurationProperties.Elements = GetFilteredElements(TunerConfigurationProperties.SelectedEntity,
                                                                        TunerConfigurationProperties.SelectedDatabase,
                                                                        SearchOption.BeginsWith, //not matterning
                                                                        null, //not matterning
                                                                        null); //not nmatterning
            // Both visibility properties depend on the entity and the ATO configuration, which are
            // only meaningful once the control is initialized.
            NotifyPropertyChanged(Utils.GetName<TunerControl>(p => p.CanShowInsert));
            NotifyPropertyChanged(Utils.GetName<TunerControl>(p => p.CanShowEditDescription));
        }

        private void ResetCommandCanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // Reset is available only while an element is selected.
            e.CanExecute = TunerConfigurationProperties.SingleSelectedElement != null;
            // Raising the two visibility notifications here refreshes them each time WPF requeries
            // this command's CanExecute.
            NotifyPropertyChanged(Utils.GetName<TunerControl>(p => p.CanShowInsert));
            NotifyPropertyChanged(Utils.GetName<TunerControl>(p => p.CanShowEditDescription));
        }

        private void ResetCommandExecute(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// Maps CanInsert to Visible or Collapsed.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Visibility CanShowInsert
        {
            get
            {
                if (!CanInsert())
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Maps CanEditMemberDescription to Visible or Collapsed.
        /// </summary>
        [XmlIgnore]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Visibility CanShowEditDescription
        {
            get
            {
                if (!CanEditMemberDescription())
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        private void OnNewMemberCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanInsert();
        }

        /// <summary>
        /// Editing a member is gated by the same Insert permission as creating one.
        /// </summary>
        private void OnEditMemberCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanInsert();
        }

        /// <summary>
        /// True only when an entity is selected, the control sits in an ATO container, that
        /// container has an entry for the entity index, and that entry allows Insert. A false
        /// result at any step skips the rest.
        /// </summary>
        private bool CanInsert()
        {
            return TunerConfigurationProperties.SelectedEntity != null &&
                   ATOConfiguration != null &&
                   ATOConfiguration.ContainsKey(TunerConfigurationProperties.SelectedEntityIdx) &&
                   ATOConfiguration[TunerConfigurationProperties.SelectedEntityIdx].Insert;
        }

        /// <summary>
        /// False with no entity. Also false when a globalization language is configured and the
        /// entity has LangOn, whatever the entity's own flag says. Otherwise the entity's
        /// IsDescriptionEnabled is returned.
        /// </summary>
        public bool IsDescriptionEnabled
        {
            get
            {
                Entity entity = TunerConfigurationProperties.SelectedEntity;
                if (entity == null)
                    return false;

                bool enabled = entity.IsDescriptionEnabled;

                if (!string.IsNullOrEmpty(ClientSettings.Default.EntityGlobalizationLanguage) && entity.LangOn)
                    return false;

                return enabled;
            }
        }

        /// <summary>
        /// Same ATO checks as CanInsert, but needs the entry's Edit flag together with
        /// IsDescriptionEnabled.
        /// </summary>
        private bool CanEditMemberDescription()
        {
            return TunerConfigurationProperties.SelectedEntity != null &&
                   ATOConfiguration != null &&
                   ATOConfiguration.ContainsKey(TunerConfigurationProperties.SelectedEntityIdx) &&
                   ATOConfiguration[TunerConfigurationProperties.SelectedEntityIdx].Edit &&
                   IsDescriptionEnabled;
        }

        /// <summary>
        /// Creation is allowed only from an empty selection, so an element that is already picked
        /// blocks it. The builder opens without an element, and its closing is handled by
        /// OnInsertMemberClosed, which the edit command shares.
        /// </summary>
        private void OnNewMemberCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (!DataEntryEngine.CheckDESecurity(TunerConfigurationProperties.SelectedDatabase))
                return;

            if (TunerConfigurationProperties.SingleSelectedElement != null)
                return;

            ElementBuilder element_builder = new ElementBuilder(TunerConfigurationProperties.SelectedDatabase, TunerConfigurationProperties.SelectedEntity.Idx, ATOConfiguration);

            BoardModalWindow mw = new BoardModalWindow(element_builder, new System.Windows.Controls.Button[] { element_builder.OKButton, element_builder.CancelButton });
            mw.Title = Localize.Me("Create a new member");
            mw.WindowClosed += OnInsertMemberClosed;
            mw.ShowDialog(750, 500);
        }

        /// <summary>
        /// Needs a selected element, which the builder receives for editing; the result goes
        /// through the same close handler as creation.
        /// </summary>
        private void OnEditMemberCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (!DataEntryEngine.CheckDESecurity(TunerConfigurationProperties.SelectedDatabase))
                return;

            if (TunerConfigurationProperties.SingleSelectedElement == null)
                return;

            ElementBuilder element_builder = new ElementBuilder(TunerConfigurationProperties.SelectedDatabase, TunerConfigurationProperties.SelectedEntity.Idx, TunerConfigurationProperties.SingleSelectedElement, ATOConfiguration);

            BoardModalWindow mw = new BoardModalWindow(element_builder, new System.Windows.Controls.Button[] { element_builder.OKButton, element_builder.CancelButton });
            mw.Title = Localize.Me("Edit member");
            mw.WindowClosed += OnInsertMemberClosed;
            mw.ShowDialog(750, 500);
        }

        /// <summary>
        /// Acts only on OK with a positive NewElementIdx. It reloads the list using the code
        /// combo's text as a prefix filter, then selects the new or edited element. Modal closes
        /// from both the create and edit commands end up here.
        /// </summary>
        private void OnInsertMemberClosed(object sender, DialogCloseEventArgs e)
        {
            ((BoardModalWindow)sender).WindowClosed -= OnInsertMemberClosed;
            ElementBuilder builder = e.DialogContent as ElementBuilder;
            if (builder != null && e.ClickedClosingButton == builder.OKButton && builder.NewElementIdx > 0)
            {
                MouseManager.SetWait();
                TunerConfigurationProperties.Elements = GetFilteredElements(TunerConfigurationProperties.SelectedEntity,
                                                                            TunerConfigurationProperties.SelectedDatabase,
                                                                            SearchOption.BeginsWith, //not matterning
                                                                            CodeCombo.Text, //not matterning
                                                                            this);
                if (builder.NewElementIdx > 0)
                {
                    Element newElement = null;
                    foreach (var elem in TunerConfigurationProperties.Elements)
                    {
                        if (elem.Idx == builder.NewElementIdx)
                        {
                            newElement = elem;
                            break;
                        }
                    }

                    // The text filter may have excluded the element; for example, with "AB" typed
                    // and a new code "XY", no match is found. The element is then fetched by index
                    // and appended as active at position 0. A new list is assigned so that the
                    // property setter runs again.
                    if (newElement == null)
                    {
                        newElement = BoardSharedStructures.ServiceLocator.BoardServerService.GetElementByIdx(TunerConfigurationProperties.SelectedDatabase, TunerConfigurationProperties.SelectedEntityIdx, builder.NewElementIdx);
                        ElementToDisplay elementToDisplay = new ElementToDisplay(newElement, true, 0);
                        var newCol = new List<ElementToDisplay>(TunerConfigurationProperties.Elements);
                        newCol.Add(elementToDisplay);
                        TunerConfigurationProperties.Elements = newCol;
                    }

                    //The same member can be set
                    if (TunerConfigurationProperties.SingleSelectedElement != null && TunerConfigurationProperties.SingleSelectedElement.Idx == builder.NewElementIdx)
                    {
                        // On an edit the selection already has this index, so each combo is set to
                        // null and back to force it to redisplay the updated element. The flag
                        // stops Combo_SelectionChanged from writing the selection back.
                        m_IgnoreSelectionChanged = true;
                        CodeCombo.SelectedItem = null;
                        CodeCombo.SelectedItem = TunerConfigurationProperties.SingleSelectedElement;
                        DescCombo.SelectedItem = null;
                        DescCombo.SelectedItem = TunerConfigurationProperties.SingleSelectedElement;
                        m_IgnoreSelectionChanged = false;
                    }
                    else
                        TunerConfigurationProperties.SingleSelectedElement = newElement;
                    MouseManager.SetToNull();
                }
            }
        }

        private void OnEditMemberDescriptionCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Editing a description needs a selected element on top of the permission checks.
            e.CanExecute = CanEditMemberDescription() && TunerConfigurationProperties.SingleSelectedElement != null;
        }

        private void OnEditMemberDescriptionCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            if (!DataEntryEngine.CheckDESecurity(TunerConfigurationProperties.SelectedDatabase))
                return;
            
            // The dialog is seeded with the current description and the DescWidth of the entity's
            // core entity.
            EditDescriptionDialog editDescDialog = new EditDescriptionDialog(TunerConfigurationProperties.SingleSelectedElement.Description, TunerConfigurationProperties.SelectedEntity.CoreEntity.DescWidth);
            BoardModalWindow mw = new BoardModalWindow(editDescDialog, new System.Windows.Controls.Button[] { editDescDialog.OkButton, editDescDialog.CancelButton });
            mw.Title = Localize.Me("Edit member description");
            mw.WindowClosed += OnEditMemberClosed;
            mw.ShowDialog();
        }

        /// <summary>
        /// On OK, sends the new description to the server, reloads the list and reselects the same
        /// element in both combos with selection events suppressed. The selected index does not
        /// change, so peers are not refreshed.
        /// </summary>
        private void OnEditMemberClosed(object sender, DialogCloseEventArgs e)
        {
            ((BoardModalWindow)sender).WindowClosed -= OnEditMemberClosed;
            EditDescriptionDialog dlg = e.DialogContent as EditDescriptionDialog;
            if (dlg != null && e.ClickedClosingButton == dlg.OkButton)
            {
                MouseManager.SetWait();
                BoardServerInterface.BoardServerInterface.EditElementDescription(TunerConfigurationProperties.SelectedDatabase, TunerConfigurationProperties.SelectedEntityIdx, TunerConfigurationProperties.SingleSelectedElement.Idx, dlg.NewDescription);
                TunerConfigurationProperties.Elements = GetFilteredElements(TunerConfigurationProperties.SelectedEntity,
                                                                            TunerConfigurationProperties.SelectedDatabase,
                                                                            SearchOption.BeginsWith, //not matterning
                                                                            CodeCombo.Text, //not matterning
                                                                            this);
                m_IgnoreSelectionChanged = true;
                CodeCombo.SelectedItem = null;
                CodeCombo.SelectedItem = TunerConfigurationProperties.SingleSelectedElement;
                DescCombo.SelectedItem = null;
                DescCombo.SelectedItem = TunerConfigurationProperties.SingleSelectedElement;
                m_IgnoreSelectionChanged = false;
                MouseManager.SetToNull();
            }
        }

        /// <summary>
        /// Returns an empty list when there is no entity, the database is not among the available
        /// databases, the control is not ready, or the owner screen no longer exists.
        /// cachingFilters decides which elements are flagged active, while clientFilters, made of
        /// the screen filters plus this tuner's ClientFilters, restricts which elements appear at
        /// all.
        /// </summary>
        public List<ElementToDisplay> GetFilteredElements(Entity entity, string dbName, SearchOption searchOption, string searchText, ITunerControl changedTuner)
        {
            if (entity == null || !BoardContext.Current.AvailableDatabases.Contains(dbName) || !m_ReadyToGo)
                return new List<ElementToDisplay>();
            if (searchText == null)
                searchText = string.Empty;
            if (BoardBaseClasses.BoardContext.Current.DoesTheScreenExist(this.OwnerScreen))
            {
                MouseManager.SetWait();
                var elementsList = new EntityElementsList(entity, dbName, searchText.ToLower(), searchOption);
                var clientFilters = Cloner.Clone(CurrentScreenFilters);
                var cachingFilters = new ClientFilters();

                // For a non-caching entity, the active test starts from the screen filters. For a
                // caching entity it starts empty and takes only the ATO tuner selections merged
                // below.
                if (!TunerConfigurationProperties.SelectedEntity.Caching)
                    cachingFilters = Cloner.Clone(CurrentScreenFilters);

                IATOContainer currentContainer = GetMyATOContainer();
                if (currentContainer != null && currentContainer.IsActive)
                {
                    //ATO: I need to filter my Pager in order to get the elements available in an active ATOContainer
                    //     However, I need to consider also the fact that another ATO tuner could filter this Pager.
                    //     This is the logic to guess if a tuner must act on this Pager (other tuners must check that this tuner is ignoring their changes)
                    foreach (ITunerControl t in currentContainer.Tuners.OrderBy(x => x.SelectedEntity == null ? 0 : x.SelectedEntity.Level))
                    {
                        if (t.IsSet && PagerUtils.CanUseTuner(t, changedTuner))
                        {
                            var atoFilters = new UserSelection { EntityIdx = t.SelectedEntityIdx };
                            atoFilters.ElementsList.Add(new UserSelectionElement(t.SelectedElement));
                            ClientFilters.MergeFilters(cachingFilters, atoFilters, dbName, false);
                        }
                    }
                }
                // This tuner's own filters are merged only into clientFilters, so they limit
                // visibility but not the active flag.
                if (TunerConfigurationProperties.ClientFilters != null)
                    ClientFilters.MergeFilters(clientFilters, Cloner.Clone(TunerConfigurationProperties.ClientFilters), dbName);

                elementsList.ClientFilters = cachingFilters;

                List<Element> elements = null;
                if (TunerConfigurationProperties.SelectedEntity.Caching)
                {
                    if (elementsList.Elements != null)
                    {
                        // Case-insensitive search on cached elements. Empty or whitespace text
                        // keeps every non-null element. Anywhere matches a description substring,
                        // and BeginsWith matches a code prefix. Any other option accepts either,
                        // falling back to whichever field is non-null. For example, "ab" with
                        // BeginsWith matches code "ABC" but not "XAB".
                        elements = elementsList.Elements.FindAll(e => e != null && (string.IsNullOrEmpty(searchText.Trim()) || (searchOption == SearchOption.Anywhere ? e.Description != null && e.Description.ToLower().Contains(searchText.ToLower()) : searchOption == SearchOption.BeginsWith ? e.Code != null && e.Code.ToLower().StartsWith(searchText.ToLower()) : (e.Description != null && e.Code != null) ? e.Description.ToLower().Contains(searchText.ToLower()) || e.Code.ToLower().StartsWith(searchText.ToLower()) : e.Description != null ? e.Description.ToLower().Contains(searchText.ToLower()) : e.Code.ToLower().StartsWith(searchText.ToLower()))));
                    }
                }
                else
                {
                    elements = elementsList.Elements;
                }
                // The server selection for cachingFilters supplies the filter entry for this
                // entity, and its active elements become idxs. With no matching entry, idxs stays
                // empty, so every element of a caching entity is then marked inactive.
                var allElements = BoardServerInterface.BoardServerInterface.ExecuteSelection(cachingFilters, dbName);
                var idxs = new HashSet<int>();
                if (allElements.ServerFilters != null && allElements.ServerFilters.Selections.Contains(dbName) && allElements.ServerFilters.Selections[dbName] != null)
                {
                    foreach (var f in allElements.ServerFilters.Selections[dbName])
                    {
                        if (f.EntityIdx == entity.Idx)
                        {
                            idxs = new HashSet<int>((elementsList.GetActiveElements(f, elements) ?? new List<Element>()).Select(x => x.Idx));
                            break;
                        }
                    }
                }
                // While neither drop-down is open, a caching entity drops the text filter and uses
                // the full cached list, so typed text narrows the list only while a drop-down is
                // open.
                if(TunerConfigurationProperties.SelectedEntity.Caching && !CodeCombo.IsDropDownOpen && !DescCombo.IsDropDownOpen)
                {
                    elements = elementsList.Elements;
                }

                var filteredList = new EntityElementsList(entity, dbName, searchText.ToLower(), searchOption)
                {
                    ClientFilters = clientFilters
                };
                // The screen filters plus this tuner's own filters are run on the server, and the
                // entry for this entity reduces elements to those it allows. A null result becomes
                // an empty list below.
                var configFilters = BoardServerInterface.BoardServerInterface.ExecuteSelection(clientFilters, dbName);
                if (configFilters.ServerFilters != null && configFilters.ServerFilters.Selections.Contains(dbName) && configFilters.ServerFilters.Selections[dbName] != null)
                {
                        foreach (var f in configFilters.ServerFilters.Selections[dbName])
                        {
                            if (f.EntityIdx == entity.Idx)
                            {
                                elements = filteredList.GetActiveElements(f, elements);
                                break;
                            }
                        }
                }
                int i = 0;
                if (elements == null)
                {
                    elements = new List<Element>();
                }
                List<ElementToDisplay> toReturn = new List<ElementToDisplay>();
                foreach (Element je in elements)
                {
                    // Position records the order before sorting, so ThenBy restores the original
                    // order inside each group. For example, A, B, C with only C active comes back
                    // as C, A, B. For non-caching entities every element counts as active.
                    toReturn.Add(new ElementToDisplay(je, TunerConfigurationProperties.SelectedEntity.Caching ? idxs.Contains(je.Idx) : true, i));
                    i++;
                }
                MouseManager.SetToNull();
                return toReturn.OrderByDescending(p => p.IsActive).ThenBy(p => p.Position).ToList();
            }
            return new List<ElementToDisplay>();
        }

        private void CodeCombo_KeyUp(string text)
        {
            // The code combo searches by code prefix.
            KeyUpOnCombo(SearchOption.BeginsWith, text);
        }

        private void DescCombo_KeyUp(string text)
        {
            // The description combo searches anywhere in the description.
            KeyUpOnCombo(SearchOption.Anywhere, text);
        }

        private void KeyUpOnCombo(SearchOption option, string searchText)
        {
            TunerConfigurationProperties.Elements = GetFilteredElements(TunerConfigurationProperties.SelectedEntity, TunerConfigurationProperties.SelectedDatabase, option, searchText, this);
        }

        private void Combo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Programmatic combo updates set the flag, so only user picks reach the properties.
            // The first added item wins, and no added item clears the selection.
            if (!m_IgnoreSelectionChanged)
            {
                if (e.AddedItems.Count > 0)
                    TunerConfigurationProperties.SingleSelectedElement = (Element)e.AddedItems[0];
                else
                    TunerConfigurationProperties.SingleSelectedElement = null;
                // Marks the on-select procedure check as pending for the next
                // SingleSelectedElement refresh, so user picks can trigger the procedure while
                // RefreshTuner and SetElement do not.
                m_checkProcedureOnNextRefresh = true;
            }
        }

        /// <summary>
        /// Gate for GetFilteredElements; it is set by ControlEventsInitialization or
        /// AddSilverlightControl.
        /// </summary>
        private bool m_ReadyToGo = false;
        /// <summary>
        /// Set around programmatic SelectedItem assignments so that Combo_SelectionChanged ignores
        /// them.
        /// </summary>
        private bool m_IgnoreSelectionChanged = false;
        /// <summary>
        /// Set while RefreshTuner or SetElement changes the selection, so the change handler skips
        /// peer refresh and container reset and refreshes between tuners do not repeat back and
        /// forth.
        /// </summary>
        private bool m_IgnoreReset = false;
        /// <summary>
        /// Set by user selection or Reset, and cleared only after the on-select procedure branch
        /// runs.
        /// </summary>
        private bool m_checkProcedureOnNextRefresh = false;
        private void TunerConfigurationPropertiesPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedDatabase":
                    {
                        // Changing the database clears the entity, the filters and the selection,
                        // because they belong to the previous database.
                        TunerConfigurationProperties.SelectedEntity = null;
                        TunerConfigurationProperties.ClientFilters = null;
                        TunerConfigurationProperties.SingleSelectedElement = null;
                        break;
                    }
                case "SelectedEntity":
                    {
                        // Changing the entity clears the filters and the selection, then reloads
                        // the element list for the new entity.
                        TunerConfigurationProperties.ClientFilters = null;
                        TunerConfigurationProperties.SingleSelectedElement = null;
                        TunerConfigurationProperties.Elements = GetFilteredElements(
                                                                                TunerConfigurationProperties.SelectedEntity,
                                                                                TunerConfigurationProperties.SelectedDatabase,
                                                                                SearchOption.BeginsWith, //not matterning
                                                                                null, //not matterning
                                                                                this);
                        break;
                    }
                case "IsUsingBasedOn":
                    {
                        RefreshTuner(null);
                        break;
                    }
                // Nothing happens while either drop-down is open; CodeCombo_DropDownClosed replays
                // this case after the drop-down closes.
                case "SingleSelectedElement":
                    {
                        if (CodeCombo.IsDropDownOpen == false && DescCombo.IsDropDownOpen == false)
                        {      
                            //SelectedItem is not set always; this allows to avoid some problems on combo updating
                            if (CodeCombo.SelectedItem == DescCombo.SelectedItem) 
                            {
                                var element = CodeCombo.SelectedItem as Element;
                                // Returns early when both combos already show an element with the
                                // selected index, which avoids a redundant peer refresh and
                                // procedure run.
                                if (element != null && TunerConfigurationProperties.SingleSelectedElement != null && element.Idx == TunerConfigurationProperties.SingleSelectedElement.Idx)
                                    return;
                            }
                        
                            m_IgnoreSelectionChanged = true;
                            CodeCombo.SelectedItem = TunerConfigurationProperties.SingleSelectedElement;
                            DescCombo.SelectedItem = TunerConfigurationProperties.SingleSelectedElement;
                            m_IgnoreSelectionChanged = false;

                            IATOContainer currentContainer = GetMyATOContainer();
                            bool canRefreshLayout = true;
                            // Layout refresh is blocked only when a procedure check is pending and
                            // that procedure has DisableLayoutRefresh set.
                            if (m_checkProcedureOnNextRefresh && TunerConfigurationProperties.OnSelectCoreProcedure != null)
                            {
                                canRefreshLayout = !TunerConfigurationProperties.OnSelectCoreProcedure.DisableLayoutRefresh;
                            }
                            if (currentContainer != null && currentContainer.IsActive && !m_IgnoreReset)
                            {
                                // Every tuner in the container, this one included, reloads in
                                // ascending entity level, with this tuner passed as the one that
                                // changed.
                                foreach (var t in currentContainer.Tuners.OrderBy(x => x.SelectedEntity == null ? 0 : x.SelectedEntity.Level))
                                {
                                    t.RefreshTuner(this);
                                }
                                var resetTuners = currentContainer.Tuners.Count(x => !x.IsSet);
                                bool forceReset = resetTuners == 0;
                                // forceReset is true when every tuner is set. The container is
                                // reset unless a forced reset meets a disabled layout refresh. For
                                // example, three set tuners with refresh disabled give no reset,
                                // while one unset tuner gives ResetContainer(false).
                                if (canRefreshLayout || !forceReset)
                                {
                                    currentContainer.ResetContainer(forceReset);
                                }
                            }

                            //Refresh InsertRow and Layout if there is some SSSL
                            if (m_checkProcedureOnNextRefresh && CanRunTrigger() && TunerConfigurationProperties.OnSelectCoreProcedure != null)
                            {
                                if (BoardBaseClasses.BoardContext.Current.DoesTheScreenExist(this.OwnerScreen))
                                {
                                    OwnerScreenObj.PageDesigner.MarkAllLayoutsAsRendered();
                                }
                                if (TunerConfigurationProperties.SingleSelectedElement != null
                                    || (TunerConfigurationProperties.SingleSelectedElement == null && TunerConfigurationProperties.OnSelectCoreProcedure.RefreshAlsoOnReset))
                                {
                                    Procedures.ClientProcedureRunner.RunProcedure(TunerConfigurationProperties.OnSelectCoreProcedure, CurrentScreenFilters, GetMyATOContainer(), false, true);
                                }
                                m_checkProcedureOnNextRefresh = false;
                            }
                        }
                        break;
                    }
            }
        }

        public override string ToString()
        {
            string tunerBaseToString = " - " + base.ToString();
            // Yields "Empty - base" with no database or entity, otherwise "database - entity -
            // base".
            if (TunerConfigurationProperties.SelectedDatabase == null || TunerConfigurationProperties.SelectedEntity == null)
                return Localize.Me("Empty") + tunerBaseToString;
            return TunerConfigurationProperties.SelectedDatabase + " - " + TunerConfigurationProperties.SelectedEntity + tunerBaseToString;
        }

        public override string GetObjectFriendlyName
        {
            get { return Localize.Me("Pager"); }
        }

        /// <summary>
        /// The clicked item's Tag carries the entity. The existing user selection for it is read
        /// from the server response's client filters, or from this tuner's own filters only when
        /// the response has none for the database. Matching server filter parameters and all screen
        /// selections for the database are also gathered and passed on as preselections.
        /// </summary>
        private void FilterMoreAggMouseClick(object s, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e1)
        {
            Entity ent = ((FrameworkElement)s).Tag as Entity;
            if (ent != null)
            {
                // Creates the tuner's own filters if missing, so the close handler can write into
                // them.
                if (TunerConfigurationProperties.ClientFilters == null) TunerConfigurationProperties.ClientFilters = new ClientFilters();
                SelectResponse current = BoardServerInterface.BoardServerInterface.ExecuteSelection(TunerConfigurationProperties.ClientFilters, TunerConfigurationProperties.SelectedDatabase);
                UserSelection us = null;
                if (current.ClientFilters.Selections[TunerConfigurationProperties.SelectedDatabase] != null)
                {
                    foreach (UserSelection ccus in current.ClientFilters.Selections[TunerConfigurationProperties.SelectedDatabase])
                    {
                        if (ccus.EntityIdx == ent.Idx)
                        {
                            us = ccus;
                            break;
                        }
                    }
                }
                else if (TunerConfigurationProperties.ClientFilters.Selections[TunerConfigurationProperties.SelectedDatabase] != null)
                {
                    foreach (UserSelection ccus in TunerConfigurationProperties.ClientFilters.Selections[TunerConfigurationProperties.SelectedDatabase])
                    {
                        if (ccus.EntityIdx == ent.Idx)
                        {
                            us = ccus;
                            break;
                        }
                    }
                }
                FilterParams fp = null;
                if (current.ServerFilters.Selections[TunerConfigurationProperties.SelectedDatabase] != null)
                {
                    foreach (var ccus in current.ServerFilters.Selections[TunerConfigurationProperties.SelectedDatabase])
                    {
                        if (ccus.EntityIdx == ent.Idx)
                        {
                            fp = ccus;
                            break;
                        }
                    }
                }
                //Preselect other Element Filters on screen
                List<UserSelection> defaultSelections = new List<UserSelection>();
                if (OwnerScreenObj != null && CurrentScreenFilters != null)
                    if (CurrentScreenFilters.Selections != null)
                        if (CurrentScreenFilters.Selections[TunerConfigurationProperties.SelectedDatabase] != null)
                            foreach (UserSelection select in CurrentScreenFilters.Selections[TunerConfigurationProperties.SelectedDatabase])
                                defaultSelections.Add(select);
                SelectMembersWindow mta = new SelectMembersWindow(ent.Idx, us, fp, TunerConfigurationProperties.SelectedDatabase, false, false, true, null, onlyTuneable: true,advancedTune:true, preSelectElements: defaultSelections);                        
                mta.IsOfficeAddIn = false;
                BoardModalWindow bmw = new BoardModalWindow(mta, mta.ClosingButtons);
                bmw.WindowClosed += MoreAggOccurrences_WindowClosed;
                bmw.ShowDialog(false);
                // The list view selection is cleared only when the clicked item carries no entity.
                return;
            }
            MoreAggregateListView.SelectedItem = null;
        }

        void MoreAggOccurrences_WindowClosed(object sender, DialogCloseEventArgs args)
        {
            ((BoardModalWindow)(sender)).WindowClosed -= MoreAggOccurrences_WindowClosed;

            SelectMembersWindow config = args.DialogContent as SelectMembersWindow;

            // Only the Select or Exclude buttons apply, and only when they produce a new
            // selection; any other close leaves the filters unchanged.
            if (config == null || args.ClickedClosingButton == null || (args.ClickedClosingButton != config.SelectButton && args.ClickedClosingButton != config.ExcludeButton))
                return;

            if (config.NewUserSelection == null)
                return;

            // Clone, clear and add always leave a list with only the new selection, which replaces
            // every earlier selection for that database in this tuner's filters.
            List<UserSelection> currentUserFilters = Cloner.Clone(TunerConfigurationProperties.ClientFilters.Selections[config.DatabaseName]) ?? new List<UserSelection>();
            currentUserFilters.Clear();
            currentUserFilters.Add(config.NewUserSelection);
            TunerConfigurationProperties.ClientFilters.Selections[config.DatabaseName] = currentUserFilters;
            TunerConfigurationProperties.NotiyNewClientFilters();
            RefreshTuner(this);
        }

        #region Interface ITunerState

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsSet
        {
            // Peer tuners check IsSet when building ATO filters, and the change handler counts
            // unset tuners to decide forceReset.
            get { return TunerConfigurationProperties.SingleSelectedElement != null; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Element SelectedElement
        {
            get { return TunerConfigurationProperties.SingleSelectedElement; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedEntityIdx
        {
            get { return TunerConfigurationProperties.SelectedEntityIdx; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Entity SelectedEntity
        {
            get { return TunerConfigurationProperties.SelectedEntity; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ClientFilters ClientFilters
        {
            get { return TunerConfigurationProperties.ClientFilters; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DataBaseName
        {
            get { return TunerConfigurationProperties.SelectedDatabase; }
        }

        /// <summary>
        /// Only a setter is exposed through the interface, and it forwards to the control's own
        /// IsEnabled.
        /// </summary>
        bool ITunerState.IsEnabled
        {
            set { IsEnabled = value; }
        }

        /// <summary>
        /// Called by peer tuners with the tuner that changed, so CanUseTuner decides which peer
        /// selections filter this list.
        /// </summary>
        public void RefreshTuner(ITunerControl changedTuner)
        {
            TunerConfigurationProperties.Elements = GetFilteredElements(TunerConfigurationProperties.SelectedEntity,
                                                                        TunerConfigurationProperties.SelectedDatabase,
                                                                        SearchOption.BeginsWith, //not matterning
                                                                        null, //not matterning
                                                                        changedTuner); //changedTuner
            // Checks whether the current selection is still among the active entries, comparing
            // each with ==.
            var IsCurrentSelectedElementStillVisible = TunerConfigurationProperties.Elements.Count(x => x.IsActive && TunerConfigurationProperties.SingleSelectedElement == x) > 0;

            // Clears a selection that is no longer active, under m_IgnoreReset so the cleared
            // value is not pushed back out to peers.
            if (!IsCurrentSelectedElementStillVisible)
            {
                m_IgnoreReset = true;
                TunerConfigurationProperties.SingleSelectedElement = null;
                m_IgnoreReset = false;
            }
            // When filtering leaves exactly one active element, it is selected automatically. For
            // example, a peer narrowing the list to X selects X.
            if (TunerConfigurationProperties.Elements.Count(x => x.IsActive) == 1)
            {
                m_IgnoreReset = true;
                TunerConfigurationProperties.SingleSelectedElement = TunerConfigurationProperties.Elements.First(x => x.IsActive);
                m_IgnoreReset = false;
            }
        }

        public void Reset()
        {
            // The flag must be set before the selection is cleared, so the change handler
            // refreshes peers and runs the procedure only if RefreshAlsoOnReset allows it.
            m_checkProcedureOnNextRefresh = true;
            TunerConfigurationProperties.SingleSelectedElement = null;
        }

        public void SetElement(int elementIdx)
        {
            TunerConfigurationProperties.Elements = GetFilteredElements(TunerConfigurationProperties.SelectedEntity,
                                                                        TunerConfigurationProperties.SelectedDatabase,
                                                                        SearchOption.BeginsWith,//not matterning
                                                                        null, //not matterning
                                                                        this);

            // If the index is missing from the filtered list, the element is fetched by index and
            // appended in place as active at position 0.
            Element element = TunerConfigurationProperties.Elements.FirstOrDefault(x => x.Idx == elementIdx);
            if (element == null)
            {
                element = ServiceLocator.BoardServerService.GetElementByIdx(TunerConfigurationProperties.SelectedDatabase, TunerConfigurationProperties.SelectedEntityIdx, elementIdx);
                TunerConfigurationProperties.Elements.Add(new ElementToDisplay(element, true, 0));
            }

            if (element != null)
            {
                // Selecting under m_IgnoreReset syncs the combos without refreshing peers or
                // resetting the container.
                m_IgnoreReset = true;
                TunerConfigurationProperties.SingleSelectedElement = element;
                m_IgnoreReset = false;
            }
        }

        #endregion

        private void ClearFilterMoreAgg(object sender, ExecuteRoutedEventArgs e)
        {
            // Drops this tuner's own filters, raises the client-filter notification and reloads
            // the list with this tuner as the one that changed.
            TunerConfigurationProperties.ClientFilters = null;
            TunerConfigurationProperties.NotiyNewClientFilters();
            RefreshTuner(this);
        }

        #region AttachingCommands

        public override void AttachCommands()
        {
            base.AttachCommands();
            // Each command gets its execute and can-execute handlers here; Dispose removes all of
            // them with CommandBindings.Clear.
            this.CommandBindings.Add(new CommandBinding(newMemberCommand, new ExecutedRoutedEventHandler(OnNewMemberCommandExecute), new CanExecuteRoutedEventHandler(OnNewMemberCommandCanExecute)));
            this.CommandBindings.Add(new CommandBinding(editMemberCommand, new ExecutedRoutedEventHandler(OnEditMemberCommandExecute), new CanExecuteRoutedEventHandler(OnEditMemberCommandCanExecute)));
            this.CommandBindings.Add(new CommandBinding(editMemberDescriptionCommand, new ExecutedRoutedEventHandler(OnEditMemberDescriptionCommandExecute), new CanExecuteRoutedEventHandler(OnEditMemberDescriptionCommandCanExecute)));
            this.CommandBindings.Add(new CommandBinding(resetCommand, new ExecutedRoutedEventHandler(ResetCommandExecute), new CanExecuteRoutedEventHandler(ResetCommandCanExecute)));
        }
        #endregion

        #region Silverlight

        public TransitToolboxControl AddSilverlightControl(List<TransitToolboxControl> targetList,
                                                            ClientFilters clientFilters,
                                                            ServerFilters serverFilters,
                                                            BoardLayoutDirectProxyResult layoutResults,
                                                            Action<TransitToolboxControl, BoardToolboxControl, BoardLayoutDirectProxyResult> ExecuteLayoutCallback,
                                                            Guid masterObjectGuid,
                                                            Screen scr)
        {
            // Builds the transit tuner, loads elements with no changedTuner and lets PagerControl
            // fill in the shared pager data in code-and-description mode. It then converts each
            // ATO configuration entry into a transfer object before running the layout and adding
            // the control.
            var atoConfigsSilverlight = new List<SilverlightATOConfiguration>();
            TransitTuner transitTuner = new TransitTuner(this, masterObjectGuid);
            m_ReadyToGo = true;
            TunerConfigurationProperties.Elements = GetFilteredElements(TunerConfigurationProperties.SelectedEntity,
                                                                        TunerConfigurationProperties.SelectedDatabase,
                                                                        SearchOption.BeginsWith, //not matterning
                                                                        null,
                                                                        null); //not matterning
            PagerControl.getSilverlightPager(targetList, clientFilters, serverFilters, layoutResults, ExecuteLayoutCallback, masterObjectGuid, scr, transitTuner.TunerConfigurationProperties, TunerConfigurationProperties, CodeDesc.CodeAndDescription);
            if (ATOConfiguration != null)
            {
                foreach (DictionaryEntry item in (SerializableHashtable)ATOConfiguration)
                {
                    //Key is the type of the element, so Item.Value is ALWAYS ATOEntityConfigurationStructure
                    var setting = item.Value as ATOEntityConfigurationStructure;
                    // DescWidth is copied only for the entry matching this tuner's own entity;
                    // every other entry gets 0.
                    atoConfigsSilverlight.Add(new SilverlightATOConfiguration
                    {
                        Idx = setting.EntityIdx,
                        Insert = setting.Insert,
                        Incremental = setting.Incremental,
                        Visibility = setting.DefaultVisibility,
                        DescriptionEnabled = setting.Edit,
                        DefaultElementIdx = setting.DefaultElementIdx,
                        DescWidth = (setting.EntityIdx == TunerConfigurationProperties.SelectedEntityIdx) ? TunerConfigurationProperties.SelectedEntity.CoreEntity.DescWidth : 0
                    });
                }
            }
            transitTuner.TunerConfigurationProperties.Configurations = atoConfigsSilverlight;
            ExecuteLayoutAndAddSilverlightControl(transitTuner, targetList, layoutResults, ExecuteLayoutCallback);
            return transitTuner;
        }

        /// <summary>
        /// Works like SetElement, but leaves m_IgnoreReset false while selecting, so the change
        /// handler also refreshes peer tuners and may reset the container.
        /// </summary>
        public void SetElementForSilverlight(int elementIdx)
        {
            this.TunerConfigurationProperties.Elements = this.GetFilteredElements(this.TunerConfigurationProperties.SelectedEntity, this.TunerConfigurationProperties.SelectedDatabase, SearchOption.BeginsWith, null, this);
            Element element = this.TunerConfigurationProperties.Elements.FirstOrDefault<ElementToDisplay>(x => x.Idx == elementIdx);
            if (element == null)
            {
                element = BoardSharedStructures.ServiceLocator.BoardServerService.GetElementByIdx(this.TunerConfigurationProperties.SelectedDatabase, this.TunerConfigurationProperties.SelectedEntityIdx, elementIdx);
                this.TunerConfigurationProperties.Elements.Add(new ElementToDisplay(element, true, 0));
            }
            if (element != null)
            {
                this.m_IgnoreReset = false;
                this.TunerConfigurationProperties.SingleSelectedElement = element;
            }
        }
        #endregion // Silverlight


    }
}
