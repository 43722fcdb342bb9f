using BoardSharedStructures;
using BoardUtilities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BoardBaseClasses;

namespace BoardToolbox.Controls
{
	/// <summary>
	/// Interaction logic for PagerCoreSettingsConfigurator.xaml.
	/// </summary>
	public partial class PagerCoreSettingsConfigurator
	{
		#region Properties

		/// <summary>
		/// Gets a value indicating whether the selected database could be changed.
		/// </summary>
		public bool IsDbEnabled
		{
			get
			{
				if (ReferenceObjs == null || ReferenceObjs.Count == 0)
					return false;

				// Only the first reference object's screen is checked, so a mixed multi-selection
				// is judged by its first item.
				return !BoardContext.Current.GetScreen(ReferenceObjs[0].OwnerScreen).IsSynchronized;
			}
		}

		/// <summary>
		/// Gets or sets the SelectedDb
		/// </summary>
		public string SelectedDb
		{
			get
			{
				if (ReferenceObjs == null || ReferenceObjs.Count == 0)
					return null;
				
				return ConfigurationControlUtilities.GetCommonValue("SelectedDatabase", this) as string;
			}
			set
			{
				ConfigurationControlUtilities.SetCommonValue("SelectedDatabase", value, this);

				if (ReferenceObjs != null && ReferenceObjs.Count > 0)
				{
					// Reset entity setting if database is different
					foreach (AbstractPagerControl item in ReferenceObjs.OfType<AbstractPagerControl>())
					{
						// Only pagers whose database actually changes lose their element
						// selection; those already on this database keep it.
						if (item.AbstractConfigurationProperties.SelectedDatabase != value)
						{
							// Index 0 makes the pager fall back to its first element once the
							// entity is chosen again.
							item.AbstractConfigurationProperties.InitialSelectedElementIdx = 0;   // Select the first element
							item.AbstractConfigurationProperties.SelectedElementsIdx = null;
						}
					}
				}

				// The entity always belongs to a database, so it is cleared on every set, even if
				// the database is the same.
				SelectedEntity = null;
				NotifyPropertyChanged("SelectedDb");			
			}
		}

		/// <summary>
		/// Gets the list of entities to display
		/// </summary>
		public ReadOnlyCollection<Entity> Entities
		{
			get
			{
				// Returns null when the database is unknown to the current context, so a stale
				// name leaves the entity combo empty.
				if (string.IsNullOrEmpty(SelectedDb) || !BoardContext.Current.AvailableDatabases.Contains(SelectedDb))
					return null;
				
				BoardSharedStructures.DataDictionary dataDictionary = BoardContext.Current.GetDataDictionary(SelectedDb);
				// A known database without a loaded dictionary yields an empty list instead of
				// null.
				if (dataDictionary == null)
					return new ReadOnlyCollection<Entity>(new List<Entity>());

				return dataDictionary.Entities_NormalAll;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the selected entity could be changed.
		/// </summary>
		public bool IsEntityEnabled
		{
			// The entity can only be edited for a single selected object, because the entity rules
			// below apply per pager.
			get { return ReferenceObjs != null && ReferenceObjs.Count == 1; }
		}
        /// <summary>
	    /// Gets the visibility of the multi-member options: collapsed if there is a 'TunerControl' in ReferenceObjs
	    /// </summary>

	    public Visibility MultimemberVisibility
	    {
	        get
	        {
	            // This does not guard against a null ReferenceObjs, unlike the other properties.
	            if (ReferenceObjs.OfType<TunerControl>().Count() > 0)
	                return Visibility.Collapsed;
	            return Visibility.Visible;
	        }
	    }

       

		/// <summary>
		/// Gets or sets the SelectedEntity
		/// </summary>
		public Entity SelectedEntity
		{
			get
			{
				if (ReferenceObjs == null || ReferenceObjs.Count == 0)
					return null;

				// If multiple pagers are selected, return null
				bool first = false;
				// Counts pagers by walking the loop: the second pager found returns null, so a
				// multi-selection shows no common entity.
				foreach (AbstractPagerControl item in ReferenceObjs.OfType<AbstractPagerControl>())
				{
					if (first)
						return null;

					first = true;
				}

				Entity curEntity = ConfigurationControlUtilities.GetCommonValue("SelectedEntity", this) as Entity;
				
				return curEntity;
			}
			set
			{
				if (ReferenceObjs == null || ReferenceObjs.Count == 0)
					return;

				// The loop body always ends in a return, so only the first pager in the selection
				// is ever updated.
				foreach (AbstractPagerControl item in ReferenceObjs.OfType<AbstractPagerControl>())
				{
                    ///// check if an entity is not selected by more than one instance of pager if yes break
					if (value != null)
					{                        
                        // Visible multi-member options mean no TunerControl is selected; the
                        // uniqueness check then covers all pagers on the screen, otherwise only
                        // the tuners of an active container.
                        if (MultimemberVisibility == Visibility.Visible)
                        {

                            var screen = BoardContext.Current.GetScreen(item.OwnerScreen);
                            foreach (PagerControl curPager in screen.ScreenObjects.OfType<PagerControl>())
                            {
                                if (curPager != item)
                                {
                                    if (curPager.AbstractConfigurationProperties.SelectedEntity == value)
                                    {
                                        BoardMessageBox.Show("There is already a Pager that refers to this entity.");
                                        return;
                                    }
                                }
                            }
                        }                       
                        else
                        {
                            var container = item.GetMyATOContainer();
                            if (container != null && container.IsActive)
                            {
                                foreach (TunerControl curPager in container.Tuners)
                                {
                                    if (curPager != item)
                                    {
                                        if (curPager.AbstractConfigurationProperties.SelectedEntity == value)
                                        {
                                            BoardMessageBox.Show("There is already a Pager that refers to this entity.");
                                            return;
                                        }
                                    }
                                }
                            }
                        }    
					}


					int prevSelectedEntityIdx;

					prevSelectedEntityIdx = item.AbstractConfigurationProperties.SelectedEntityIdx;

					// Re-selecting the current entity, or clearing an already empty one, changes
					// nothing and queues no undo entry.
					if (value == null && prevSelectedEntityIdx == -1)
						return;

					if (value != null && value.Idx == prevSelectedEntityIdx)
						return;

					if (value != null)
					{
						// Non-cached rollup entities are refused with a message and the setting is
						// left unchanged.
						if (!value.Caching && value.CoreEntity.IsRollupEntity)
						{
							BoardMessageBox.Show("You cannot set a pager on a non-cached rollup entity.");
							return;
						}

						// MultiElement management
						if (item is PagerControl)
						{
							// For cachedEntity: set to multielement if > PagerControl.MAX_ITEMS_SIMPLE_MODE					
							if (value.Caching && value.CoreEntity.ItemNumber < PagerControl.MAX_ITEMS_SIMPLE_MODE)
								((PagerControl)item).PagerConfigurationProperties.MultiElement = false;			
							else
								((PagerControl)item).PagerConfigurationProperties.MultiElement = true;		
						}
					}

					// Captured before the entity changes, because the code below resets the
					// selection and needs to know whether one existed.
					bool initialSelectedElementsIsNull = item.AbstractConfigurationProperties.SelectedElementsIdx.Count == 0;

					item.AbstractConfigurationProperties.SelectedEntityIdx = value == null ? -1 : value.Idx;

					// PageDesigner is read through reflection and is expected to exist on every
					// pager type; GetProperty returns null if it is missing, and the GetValue call
					// then throws.
					var pageDesigner = (IBoardPageDesigner)item.GetType().GetProperty("PageDesigner").GetValue(item, null);

					if (pageDesigner != null)
						pageDesigner.CmdStack.Enqueue(new ConfigSettingChangedCI(pageDesigner.CmdStack, ReferenceObjs, "SelectedEntity", value));

					if (item is PagerControl && value != null)
					{
						// Cached entities can list their elements right away; non-cached ones are
						// reset and loaded later.
						if (value.Caching)
							((PagerControl)item).RefreshAvailableElements();	// Update available elements in menus and combo
						else
							((PagerControl)item).ResetAvailableElements();

						((PagerControl)item).RefreshComboItemTemplate();

						if (initialSelectedElementsIsNull)
							item.AbstractConfigurationProperties.SelectedElementsIdx = null; // Has the side effect of selecting the first element (as InitialSelectedElementIdx equals 0)

						// Select the first element
						item.AbstractConfigurationProperties.InitialSelectedElementIdx = 0;
						// Select the previously selected element if available
						// Noall is an exception due to the 'initialSelectedElementToFrame' that has to be raised!
						if (((PagerControl)item).PagerConfigurationProperties.NoAll && ((PagerControl)item).PagerConfigurationProperties.Elements.Count > 0)
							((PagerControl)item).PagerConfigurationProperties.SingleSelectedElement = ((PagerControl)item).PagerConfigurationProperties.Elements[0];
						else if (!initialSelectedElementsIsNull)
							((PagerControl)item).PagerConfigurationProperties.SelectedElementsIdx = null;
					}

					return;
				}
			}
		}

		#endregion Properties

		/// <summary>
		/// Initializes a new instance of the PagerCoreSettingsConfigurator class.
		/// </summary>
		public PagerCoreSettingsConfigurator()
		{
			InitializeComponent();
		}

		#region Events callback

		private void ComboBoxDb_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Changing the database changes the entity list, so both entity bindings are refreshed
			// from here.
			NotifyPropertyChanged("Entities");
			NotifyPropertyChanged("SelectedEntity");
		}

		#endregion Events callback

		#region Commands
		/// <summary>
		/// Refreshes the bound properties when the reference objects change
		/// </summary>
        public override void ReferenceObjsIsChanged()
        {
            // Each bound property is derived from ReferenceObjs, so all of them must be re-raised
            // when the selection changes.
            base.ReferenceObjsIsChanged();
            NotifyPropertyChanged("IsDbEnabled");
            NotifyPropertyChanged("SelectedDb");
            NotifyPropertyChanged("IsEntityEnabled");
            NotifyPropertyChanged("Entities");
            NotifyPropertyChanged("SelectedEntity");
            NotifyPropertyChanged("MultimemberVisibility");
        }

        /// <summary>
		/// MultiElement command checks
		/// </summary>
		/// <param name="sender">sender parameter</param>
		/// <param name="e">e parameter</param>
		public void MultiElementCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// The shared rule is applied first; the loop below can only turn it off, never back
			// on.
			ConfigurationControlUtilities.ManageCanExecute("MultiElement", this, e);

			foreach (AbstractPagerControl item in ReferenceObjs.OfType<AbstractPagerControl>())
			{
				AbstractPagerControlConfigurationProperties pagerConfigurationProperties = item.AbstractConfigurationProperties;

				// Multi-member can be toggled only for cached, non-rollup entities below
				// MAX_ITEMS_SIMPLE_MODE items, because larger ones are forced to multi-member.
				if (pagerConfigurationProperties.SelectedEntity == null || !pagerConfigurationProperties.SelectedEntity.Caching || pagerConfigurationProperties.SelectedEntity.CoreEntity.IsRollupEntity || pagerConfigurationProperties.SelectedEntity.CoreEntity.ItemNumber >= PagerControl.MAX_ITEMS_SIMPLE_MODE)
				{
					e.CanExecute = false;
					return;
				}
			}
		}

		/// <summary>
		/// MultiElement command execute
		/// </summary>
		/// <param name="sender">sender parameter</param>
		/// <param name="e">e parameter</param>
		public void MultiElementExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageExecute("MultiElement", this, e);
		}

		/// <summary>
		/// ShowCompleteList command execute
		/// </summary>
		/// <param name="sender">sender parameter</param>
		/// <param name="e">e parameter</param>
		public void ShowCompleteListExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageExecute("ShowCompleteList", this, e);
		}

		/// <summary>
		/// ShowCompleteList command checks
		/// </summary>
		/// <param name="sender">sender parameter</param>
		/// <param name="e">e parameter</param>
		public void ShowCompleteListCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageCanExecute("ShowCompleteList", this, e);

			foreach (AbstractPagerControl item in ReferenceObjs.OfType<AbstractPagerControl>())
			{
				AbstractPagerControlConfigurationProperties pagerConfigurationProperties = item.AbstractConfigurationProperties;

				// The same limits as for multi-member apply, since a complete list is only shown
				// for small cached entities.
				if (pagerConfigurationProperties.SelectedEntity == null || !pagerConfigurationProperties.SelectedEntity.Caching || pagerConfigurationProperties.SelectedEntity.CoreEntity.IsRollupEntity || pagerConfigurationProperties.SelectedEntity.CoreEntity.ItemNumber >= PagerControl.MAX_ITEMS_SIMPLE_MODE)
				{
					e.CanExecute = false;
					return;
				}
			}
		}

		/// <summary>
		/// OpenElements command checks
		/// </summary>
		/// <param name="sender">sender parameter</param>
		/// <param name="e">e parameter</param>
		public void OpenElementsCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Enabled for any single pager type, but the execute handler acts only on a
			// PagerControl.
			e.CanExecute = (ReferenceObjs != null && ReferenceObjs.Count == 1 && ReferenceObjs[0] is AbstractPagerControl && ((AbstractPagerControl)ReferenceObjs[0]).AbstractConfigurationProperties.SelectedEntity != null);
		}

		/// <summary>
		/// OpenElements command execute
		/// </summary>
		/// <param name="sender">sender parameter</param>
		/// <param name="e">e parameter</param>
		public void OpenElementsExecute(object sender, ExecutedRoutedEventArgs e)
		{
			// Any other pager type is ignored without a message.
			if (ReferenceObjs != null && ReferenceObjs.Count == 1 && ReferenceObjs[0] is PagerControl && ((PagerControl)ReferenceObjs[0]).AbstractConfigurationProperties.SelectedEntity != null)
			{
				((PagerControl)ReferenceObjs[0]).SelectInitialElement();
			}
		}

		#endregion
	}
}
