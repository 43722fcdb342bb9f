/*
 * Edits the settings of one or more selector controls held in ReferenceObjs: the database and
 * entity they read, whether inactive items show, and whether each displays as a one-line summary
 * or as a complete list in vertical or horizontal orientation. Bound properties read shared values
 * through ConfigurationControlUtilities.GetCommonValue and write changes to each SelectorControl's
 * SelectorConfigurationProperties, raising NotifyPropertyChanged so dependent bindings refresh.
 * Ribbon commands come in CanExecute/Execute pairs: CanExecute sets the checkable parameter's
 * IsChecked from the current selectors, and Execute writes the chosen mode to every selector.
 * ReferenceObjsIsChanged re-raises every bound property when the set of edited objects changes.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardBaseClasses;
using BoardSharedStructures;
using BoardUtilities;

namespace BoardToolbox.Controls
{
	public partial class SelectorConfigurator
	{

		/// <summary>
		/// Light gray border used in complete-list mode; ShowSummaryExecute swaps it for
		/// Transparent and OrientationExecute swaps Transparent back to it, and both compare by
		/// Color rather than by brush reference.
		/// </summary>
		static SolidColorBrush DEFAULT_BORDER_BRUSH = Brushes.LightGray;

		#region Modèles de présentation control
		/// <summary>
		/// Resolves the screen from the first reference object only, so callers must ensure
		/// ReferenceObjs holds at least one item, as IsDbEnabled does before reading it.
		/// </summary>
		internal Screen OwnerScreenObj
		{
			get { return BoardContext.Current.GetScreen(ReferenceObjs[0].OwnerScreen); }
		}

		#endregion
		#region Modèles de présentation library

		public bool IsDbEnabled
		{
			get
			{
				if (ReferenceObjs == null || ReferenceObjs.Count == 0)
				{
					return false;
				}

				// Database choice is open on a Classic screen that is not synchronized, or on any
				// Mapping screen; a synchronized Classic screen disables it.
				return (OwnerScreenObj.ScreenType == ScreenType.Classic && OwnerScreenObj.IsSynchronized == false) ||
					   (OwnerScreenObj.ScreenType == ScreenType.Mapping);
			}
		}

		public string SelectedDb
		{
			get
			{
				if (ReferenceObjs == null || ReferenceObjs.Count == 0)
				{
					return null;
				}

				// A result that is not a string comes back as null through the as cast.
				return ConfigurationControlUtilities.GetCommonValue("SelectedDatabase", this) as string;
			}
			set
			{
				ConfigurationControlUtilities.SetCommonValue("SelectedDatabase", value, this);
				// Selectors whose stored database differs from the new one lose their entity,
				// because an entity index only has meaning inside the data dictionary of its own
				// database.
				if (ReferenceObjs != null && ReferenceObjs.Count != 0)
				{
					foreach (var sel in ReferenceObjs.OfType<SelectorControl>())
					{
						if (sel.SelectorConfigurationProperties.SelectedDatabase != value)
						{
							sel.SelectorConfigurationProperties.SelectedEntity = null;
						}
					}
				}
				// Clearing through this class's own SelectedEntity setter resets the index on the
				// selectors and queues an undo entry for each one changed.
				SelectedEntity = null;
				NotifyPropertyChanged("SelectedDb");
			}
		}

		public ReadOnlyCollection<Entity> Entities
		{
			get
			{

				// Null when no database is chosen or the name is not among AvailableDatabases, so
				// the entity list is left empty instead of failing the dictionary lookup.
				if (string.IsNullOrEmpty(SelectedDb) || !BoardContext.Current.AvailableDatabases.Contains(SelectedDb))
				{
					return null;
				}

				return BoardContext.Current.GetDataDictionary(SelectedDb).Entities_Normal__UserView;

			}
		}

		public bool IsEntityEnabled
		{
			get
			{
				// Entity picking needs exactly one edited object; zero or two or more selectors
				// disable it.
				return ReferenceObjs != null && ReferenceObjs.Count == 1;
			}
		}

		public Entity SelectedEntity
		{
			get
			{
				if (ReferenceObjs == null || ReferenceObjs.Count == 0)
				{
					return null;
				}

				var ent = ConfigurationControlUtilities.GetCommonValue("SelectedEntity", this) as Entity;
				return ent;
			}
			set
			{
				if (ReferenceObjs != null && ReferenceObjs.Count != 0)
				{
					foreach (var sel in ReferenceObjs.OfType<SelectorControl>())
					{
						var sidx = sel.SelectorConfigurationProperties.SelectedEntityIdx;

						// Either early exit returns from the whole setter, not just this selector:
						// once a selector already holds the requested entity (null with index -1,
						// or the same Idx), later selectors are not visited and no undo entry is
						// queued for them.
						if ((value == null) && (sidx == -1))
						{
							return;
						}
						if (value != null && value.Idx == sidx)
						{
							return;
						}

						if (value == null)
						{
							sel.SelectorConfigurationProperties.SelectedEntityIdx = -1;
						}
						else
						{
							sel.SelectorConfigurationProperties.SelectedEntityIdx = value.Idx;
							// An entity with Caching off cannot back the complete list, so the
							// selector falls back to summary mode and ShowCompleteList is
							// re-raised for the ribbon.
							if (value.Caching == false && sel.SelectorConfigurationProperties.ShowCompleteList)
							{
								sel.SelectorConfigurationProperties.ShowCompleteList = false;
								NotifyPropertyChanged("ShowCompleteList");
							}
						}

						sel.NotifyPropertyChanged("MemberListControl");
						sel.NotifyPropertyChanged("IsEntityResetButtonEnabled");

						//	Ajout d'un événement dans la file
						var screen = (IBoardPageDesigner)sel.GetType().GetProperty("PageDesigner").GetValue(sel, null);

						//	Le code qui suit permet de différer la remise à jour au moment des Undo/Redo
						if (screen != null)
						{
							// The queued item carries the whole ReferenceObjs collection and the
							// new value, and one item is queued for each selector that changed.
							screen.CmdStack.Enqueue(new ConfigSettingChangedCI(screen.CmdStack, ReferenceObjs,
																			   "SelectedEntity", value));
						}

					}
				}
			}
		}

		public SelectorConfigurator()
		{
			InitializeComponent();
		}
		#endregion
		#region Événements concernant la bibliothèque

		/// <summary>
		/// A new database changes the entity list and can clear the entity and complete-list flag,
		/// so all three bindings are refreshed.
		/// </summary>
		private void ComboBoxDb_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			NotifyPropertyChanged("Entities");
			NotifyPropertyChanged("SelectedEntity");
			NotifyPropertyChanged("ShowCompleteList");
		}
		#endregion
		#region Méthodes héritées
		/// <summary>
		/// Every getter below reads ReferenceObjs, so each bound property is re-raised after the
		/// base class handles the new set.
		/// </summary>
		public override void ReferenceObjsIsChanged()
		{
			base.ReferenceObjsIsChanged();

			NotifyPropertyChanged("IsDbEnabled");

			NotifyPropertyChanged("SelectedDb");
			NotifyPropertyChanged("IsEntityEnabled");
			NotifyPropertyChanged("Entities");
			NotifyPropertyChanged("SelectedEntity");
			NotifyPropertyChanged("ShowCompleteList");
		}
		#endregion
		#region Méthodes du contrôle

		public void ShowInactiveExecute(object sender, ExecutedRoutedEventArgs e)
		{
			// Parameters that are not ICheckableCommandParameter are ignored.
			var cp = e.Parameter as ICheckableCommandParameter;
			if (cp != null)
			{
				foreach (var sel in ReferenceObjs.OfType<SelectorControl>())
				{
					var slscp = sel.SelectorConfigurationProperties;
					// Checked means show inactive items. IsChecked holds the state before the
					// click, which the click inverts, so the stored flag, the inverse of the new
					// state, equals it.
					slscp.ShowOnlyActiveElements = (bool)cp.IsChecked;
				}
			}
		}

		public void ShowInactiveCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			var cp = e.Parameter as ICheckableCommandParameter;
			if (cp != null)
			{
				cp.Handled = true;
				e.CanExecute = true;

				// Each pass overwrites IsChecked, so the last selector decides: with one selector
				// showing only active items and a second showing all, the button ends up checked.
				foreach (var sel in ReferenceObjs.OfType<SelectorControl>())
				{
					var slscp = sel.SelectorConfigurationProperties;
					cp.IsChecked = !slscp.ShowOnlyActiveElements;
				}
			}
		}

		public void ShowSummaryExecute(object sender, ExecutedRoutedEventArgs e)
		{
			var cp = e.Parameter as ICheckableCommandParameter;
			if (cp != null)
			{
				foreach (var sel in ReferenceObjs.OfType<SelectorControl>())
				{
					//HACK: Empêche le chargement de l'effet Border noir lorsque l'utilisateur change le mode d'affichage
					if (sel.SelectorConfigurationProperties.ShowCompleteList &&
						sel.SelectorConfigurationProperties.BorderBrush is SolidColorBrush && ((SolidColorBrush)sel.SelectorConfigurationProperties.BorderBrush).Color == DEFAULT_BORDER_BRUSH.Color)
					{
						sel.SelectorConfigurationProperties.BorderBrush = Brushes.Transparent;
					}

					// Summary mode turns the complete list off and caps the height at 25: a height
					// of 200 becomes 25, while 20 stays 20.
					sel.SelectorConfigurationProperties.ShowCompleteList = false;
					if (sel.SelectorConfigurationProperties.Height > 25)
					{
						sel.SelectorConfigurationProperties.Height = 25;
					}
				}
			}
		}

		public void ShowSummaryCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			var cp = e.Parameter as ICheckableCommandParameter;
			if (cp != null)
			{
				cp.Handled = true;
				e.CanExecute = true;

				// Trouve la valeur de IsChecked du premier widget
				foreach (var sel in ReferenceObjs.OfType<SelectorControl>())
				{
					// Summary stays checked only while no selector shows the complete list; a
					// single complete-list selector unchecks it, and with no selectors it is
					// checked.
					if (sel.SelectorConfigurationProperties.ShowCompleteList)
					{
						cp.IsChecked = false;
						return;
					}
				}

				cp.IsChecked = true;

			}
		}

		public void ShowCompleteListVerticalExecute(object sender, ExecutedRoutedEventArgs e)
		{
			OrientationExecute(sender, e, System.Windows.Controls.Orientation.Vertical);
		}

		public void ShowCompleteListVerticalCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			OrientationCanExecute(sender, e, System.Windows.Controls.Orientation.Vertical);
		}

		public void ShowCompleteListHorizontalExecute(object sender, ExecutedRoutedEventArgs e)
		{
			OrientationExecute(sender, e, System.Windows.Controls.Orientation.Horizontal);
		}

		public void ShowCompleteListHorizontalCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			OrientationCanExecute(sender, e, System.Windows.Controls.Orientation.Horizontal);
		}

		/// <summary>
		/// The command is enabled only if every selector has a cached, non-rollup entity, and
		/// checked only if every one already shows the complete list in this orientation; the first
		/// selector that fails either test ends the loop.
		/// </summary>
		private void OrientationCanExecute(object sender, CanExecuteRoutedEventArgs e, Orientation orientation)
		{
			var cp = e.Parameter as ICheckableCommandParameter;
			if (cp != null)
			{
				cp.Handled = true;
				e.CanExecute = true;

				foreach (var sel in ReferenceObjs.OfType<SelectorControl>())
				{
					var slscp = sel.SelectorConfigurationProperties;
					// The null test comes first, so the short-circuit keeps Caching and CoreEntity
					// from being read on a missing entity.
					if (slscp.SelectedEntity == null || slscp.SelectedEntity.Caching == false || slscp.SelectedEntity.CoreEntity.IsRollupEntity == true)
					{
						cp.IsChecked = false;
						e.CanExecute = false;
						return;
					}

					// Example: two selectors in vertical complete-list mode leave Vertical checked
					// and Horizontal enabled but unchecked.
					if (slscp.ShowCompleteList == false || slscp.Orientation != orientation)
					{
						cp.IsChecked = false;
						return;
					}

					cp.IsChecked = true;
				}
			}
		}

		public void OrientationExecute(object sender, ExecutedRoutedEventArgs e, Orientation orientation)
		{
			var cp = e.Parameter as ICheckableCommandParameter;
			if (cp != null)
			{
				foreach (var sel in ReferenceObjs.OfType<SelectorControl>())
				{
					//HACK: Empêche le chargement de l'effet Border noir lorsque l'utilisateur change le mode d'affichage
					if (sel.SelectorConfigurationProperties.ShowCompleteList == false &&
						sel.SelectorConfigurationProperties.BorderBrush is SolidColorBrush && ((SolidColorBrush)sel.SelectorConfigurationProperties.BorderBrush).Color == Brushes.Transparent.Color)
					{
						sel.SelectorConfigurationProperties.BorderBrush = DEFAULT_BORDER_BRUSH;
					}

					// Fixe la bonne dimension si nécessaire
					if (orientation != sel.SelectorConfigurationProperties.Orientation ||
						 sel.SelectorConfigurationProperties.ShowCompleteList == false)
					{
						if (orientation == Orientation.Horizontal)
						{
							if (sel.SelectorConfigurationProperties.Height != 50)
							{
								sel.SelectorConfigurationProperties.Height = 50;
							}
						}
						else
						{
							if (sel.SelectorConfigurationProperties.Height < 200)
							{
								sel.SelectorConfigurationProperties.Height = 200;
							}
						}
					}

					// Orientation and the complete-list flag are written after the height, whether
					// or not the height changed.
					sel.SelectorConfigurationProperties.Orientation = orientation;
					sel.SelectorConfigurationProperties.ShowCompleteList = true;
				}
			}
		}

		public void DisplayModeCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// DisplayMode enablement and checked state are delegated to the shared utility under
			// the property name DisplayMode.
			ConfigurationControlUtilities.ManageCanExecute("DisplayMode", this, e);
		}

		public void DisplayModeExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ConfigurationControlUtilities.ManageExecute("DisplayMode", this, e);

			if (ReferenceObjs != null && ReferenceObjs.Count != 0)
			{
				foreach(SelectorControl sel in ReferenceObjs.OfType<SelectorControl>())
				{
					// After the shared utility stores the new mode, each selector is told to
					// redraw with it.
					sel.RefreshDisplayMode();
				}
			}
		}
		#endregion
	}
}
