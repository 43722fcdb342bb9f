/*
 * Drives a ribbon group that edits font family, size, weight, style and foreground brush on the
 * controls held in ReferenceObjs. Each command has a CanExecute/Execute pair. CanExecute handlers
 * go through ManageFontConfigurationCanExecute, which reads current values by reflection and
 * pushes a shared value back into the ribbon parameter. Execute handlers go through
 * ManageFontConfigurationExecute, which resolves a PropertyInfo per control and formatting part
 * and passes it to a lambda; the lambda records an undo entry, writes the value and sends a
 * FontChangedMessage. The shared state is _configurationProperty, the part chosen in the parts
 * combo, which decides whether properties are found by plain name or by part prefix plus name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Reflection;
using BoardBaseClasses;
using BoardUILibrary;
using ViewModelUtils;
using GalaSoft.MvvmLight.Messaging;
using BoardUtilities;

namespace BoardToolbox.Controls
{
	public partial class FontConfiguration : BoardRibbonConfigurationControl
	{
		#region Public Properties
		public bool CanChangeFontColor
		{
			get => m_canChangeFontColor;
			// Raising the change lets bindings on the flag re-read it; the foreground CanExecute
			// reads the backing field directly, so it sees the new value at once.
			set
			{
				m_canChangeFontColor = value;
				NotifyPropertyChanged("CanChangeFontColor");
			}
		}

		/// <summary>
		/// Plain storage with no change notification, so bindings do not see updates made after
		/// they first read it.
		/// </summary>
		public object TempProperties
		{
			get => m_tempProperties;
			set => m_tempProperties = value;
		}

		/// <summary>
		/// Gives the selected part's PropertyName, used as a prefix for reflected property names,
		/// or an empty string when no part is held; an empty result makes the handlers address
		/// every part of each control.
		/// </summary>
		public string ConfigurationProperty
		{
			get
			{
				return this._configurationProperty == null ? string.Empty : this._configurationProperty.PropertyName;
			}
		}
		
		/// <summary>
		/// Returns a list of all FormattingObjects for the selected controls.
		/// </summary>
		public List<FormattingObject> ConfigurationComboBox_ItemSource
		{
			// Reading this getter clears the selected part as a side effect. When
			// ReferenceObjsIsChanged raises the notification and the combo re-reads its items,
			// ControlFormattedPropertiesCanExecute then finds null and selects EntireControl
			// again.
			get
			{
				_configurationProperty = null;
				if (this.ReferenceObjs == null || this.ReferenceObjs.Count == 0)
					return null;

				List<FormattingObject> uniqueList = new List<FormattingObject>();

				// Parts are merged across all selected controls and deduplicated by DisplayedName.
				// For example, two controls that both have a part shown as "Header" contribute a
				// single entry, namely the instance from the first control.
				foreach (BoardBaseControl control in this.ReferenceObjs)
				{
					foreach (FormattingObject fo in control.FormattingObject)
					{
						if (!this.ContainsFormattingObject(uniqueList, fo))
							uniqueList.Add(fo);
					}
				}

				// Add an "Entire control" formatting object
				uniqueList.Insert(0, FormattingObject.EntireControl);

				return uniqueList;
			}
		}

		/// <summary>
		/// Matching is by DisplayedName only, not by reference or PropertyName; a null list or null
		/// candidate counts as not contained.
		/// </summary>
		bool ContainsFormattingObject(List<FormattingObject> lst, FormattingObject fo)
		{
			if (lst == null || fo == null)
				return false;

			foreach (FormattingObject f in lst)
			{
				if (fo.DisplayedName == f.DisplayedName)
					return true;
			}

			return false;
		}
		#endregion

		#region Variables
		/// <summary>
		/// Modal window whose WindowClosed event mWin_WindowClosed handles; that handler
		/// unsubscribes, disposes it and sets it back to null.
		/// </summary>
		BoardUILibrary.BoardModalWindow mWin;

		private FormattingObject _configurationProperty;
		private object m_tempProperties;
		/// <summary>
		/// Starts true, matching the parameterless constructor, which passes true.
		/// </summary>
		private bool m_canChangeFontColor = true;
		#endregion

		#region Constructors
		/// <summary>
		/// Chains to the main constructor with font colour changes allowed.
		/// </summary>
		public FontConfiguration() : this(true)
		{
		}

		public FontConfiguration(bool canChangeFontColor)
		{
			InitializeComponent();
			this.CanChangeFontColor = canChangeFontColor;
			// Replaces whatever variants the XAML defined with one Large variant, so the group has
			// a single layout size.
			this.Variants.Clear();
            this.Variants.Add(new ActiproSoftware.Windows.Controls.Ribbon.Controls.GroupVariant(70, ActiproSoftware.Windows.Controls.Ribbon.Controls.VariantSize.Large));
        }
		#endregion

		#region Event Handlers
		// NotifyProperty for combobox item source
		public override void ReferenceObjsIsChanged()
		{
			// Only raises the notification; the resulting re-read of the getter is what resets the
			// selected part.
			NotifyPropertyChanged("ConfigurationComboBox_ItemSource");
		}

		/// <summary>
		/// Manager for executed events for actions in the FontConfigControl.
		/// </summary>
		/// <param name="propertyName"> Name of the property that is used for the action.</param>
		/// <param name="e">The information about the execute event about the command.</param>
		/// <param name="SetPropertyMethod">The delegate that contains the function that will be executed if needed by the managed task.</param>
		private void ManageFontConfigurationExecute(string propertyName, ExecutedRoutedEventArgs e, SetPropertyToControlDelegate SetPropertyMethod)
		{
			// A command with no parameter changes nothing.
			if (e.Parameter == null)
				return;

			// Entire-control mode: a control without parts gets the plain property, such as
			// "FontSize". A control with parts gets one call per part, with the part's
			// PropertyName in front, such as a part named "Title" giving "TitleFontSize". The
			// plain property is not set on such controls. A name that does not resolve reaches the
			// delegate as null, and every delegate here returns early on null.
			if (String.IsNullOrEmpty(this.ConfigurationProperty))
			{
				// No FormattingObject is selected
				// Set the property for all FormattingObjects
				foreach (BoardBaseControl control in this.ReferenceObjs)
				{
					if (control.FormattingObject.Count == 0)
					{
						PropertyInfo prop = control.ConfigurationProperties.GetType().GetProperty(propertyName);
						SetPropertyMethod(prop, control, e);
					}
					else
					{
						for (int i = 0; i < control.FormattingObject.Count; ++i)
						{
							FormattingObject fo = control.FormattingObject[i];
							PropertyInfo prop = control.ConfigurationProperties.GetType().GetProperty(fo.PropertyName + propertyName);
							SetPropertyMethod(prop, control, e);
						}
					}
				}
			}
			else
			{
				// A FormattingObject is selected
				// Set the property for the selected FormattingObject
				foreach (BoardBaseControl control in this.ReferenceObjs)
				{
					// Part mode: only the first part per control whose PropertyName equals the
					// selection is used, and controls without that part are skipped.
					foreach (FormattingObject fo in control.FormattingObject)
					{
						if (fo.PropertyName == this.ConfigurationProperty)
						{
							PropertyInfo prop = control.ConfigurationProperties.GetType().GetProperty(this.ConfigurationProperty + propertyName);
							SetPropertyMethod(prop, control, e);
							break;
						}
					}
				}
			}
		}

		private delegate void SetPropertyToControlDelegate(PropertyInfo prop, BoardBaseControl control, ExecutedRoutedEventArgs e);

		private delegate void SetParameterValue(object parameter, object value);

		private void ManageFontConfigurationCanExecute(string propertyName, CanExecuteRoutedEventArgs e, SetParameterValue SetParameter)
		{
            // The command is disabled with no selection or outside design mode; later steps rely
            // on ReferenceObjs being non-empty.
            if (this.ReferenceObjs.Count == 0 || !BoardContext.Current.IsDesignMode)
            {
                e.CanExecute = false;
                return;
            }

			e.CanExecute = true;
			// Enabled but with no parameter to update, so the ribbon shows no value.
			if (e.Parameter == null)
				return;


			// Determine Value
			object value = null;

			if (String.IsNullOrEmpty(this.ConfigurationProperty))
			{
				// No FormattingObject is selected
				// Chech all the properties of all of selected controls
				// Determine if all properties has the same value

				object customValue = null;
				// The first readable value becomes the reference; any later difference sets value
				// to null, meaning mixed. Example: FontSize 12 on one control and 14 on another
				// gives 12, then null. Only the first read ever assigns value, so once it is null
				// it stays null across the remaining controls, even though break leaves only the
				// inner loop.
				bool first = true;
				foreach (BoardBaseControl control in this.ReferenceObjs)
				{
					// Unlike Execute, the plain name is always checked alongside the prefixed part
					// names, so a control with parts also contributes its plain property when that
					// property exists.
					List<string> propertyNames = new List<string>();
					propertyNames.Add(propertyName);
					foreach (FormattingObject fo in control.FormattingObject)
					{
						propertyNames.Add(fo.PropertyName + propertyName);
					}

					foreach (string pro in propertyNames)
					{
						PropertyInfo prop = control.ConfigurationProperties.GetType().GetProperty(pro);
						bool isObsolete = false;
						if (prop != null)
						{
							object[] customAttributes = prop.GetCustomAttributes(typeof(System.ObsoleteAttribute), true);
							isObsolete = customAttributes != null && customAttributes.Length > 0;
						}
						// Properties that are missing, marked Obsolete or without a getter are
						// ignored and do not take part in the comparison.
						if (prop != null && !isObsolete && prop.GetGetMethod() != null)
						{
							object proValue = prop.GetValue(control.ConfigurationProperties, null);
							if (first == true)
							{
								first = false;
								customValue = proValue;
								value = proValue;
							}
							else if ((proValue == null && customValue != null) || !object.Equals(proValue, customValue))
							{
								value = null;
								break;
							}
						}
					}
				}
				// The callback decides how null is shown; for bold and italic it unchecks the
				// toggle, and for font size nothing is pushed.
				SetParameter(e.Parameter, value);
			}
			else
			{
				// Only controls whose configuration type actually has the prefixed property are
				// passed on, so controls without the selected part do not affect the common value.
				List<BoardBaseControl> controlList = GetControlsContainingProperty(propertyName);
				// A FormattingObject is selected
				// Get the common value
				SetParameter(e.Parameter, ConfigurationControlUtilities.GetCommonValue(this.ConfigurationProperty + propertyName, new ReadOnlyCollection<BoardBaseControl>(controlList)));
			}
		}

		/// <summary>
		/// Looks up ConfigurationProperty plus the given name on each control's
		/// ConfigurationProperties type, keeping selection order.
		/// </summary>
		private List<BoardBaseControl> GetControlsContainingProperty(string propertyName)
		{
			List<BoardBaseControl> returnList = new List<BoardBaseControl>();
			foreach (BoardBaseControl control in this.ReferenceObjs)
			{
				if (control.ConfigurationProperties.GetType().GetProperty(this.ConfigurationProperty + propertyName) != null)
					returnList.Add(control);
			}
			return returnList;
		}

		protected virtual void mWin_WindowClosed(object sender, DialogCloseEventArgs args)
		{
			// The brush is applied only when the dialog is the custom background window and it was
			// closed with its OK button; any other close only releases the window.
			if (args.DialogContent is CustomBackgroundConfigurationWindow && args.ClickedClosingButton == ((CustomBackgroundConfigurationWindow)args.DialogContent).OkButton)
			{
				foreach (BoardBaseControl control in this.ReferenceObjs)
				{
					// The plain "Foreground" property is used regardless of the selected part, and
					// the dialog's TempProperties must be a Brush for the cast.
					PropertyInfo prop = control.ConfigurationProperties.GetType().GetProperty("Foreground");
					prop.SetValue(control.ConfigurationProperties, (Brush)((CustomBackgroundConfigurationWindow)args.DialogContent).TempProperties, null);
				}
			}

			// Dispose the modal window
			if (mWin != null)
			{
				// Unsubscribing before Dispose keeps the window from holding a reference to this
				// control through the event.
				mWin.WindowClosed -= mWin_WindowClosed;
				((IDisposable)mWin).Dispose();
				mWin = null;
			}
		}
		#endregion

		#region Commands
		#region Dropdowns
		public void ControlFormattedPropertiesCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (this.ReferenceObjs.Count == 0 || !BoardContext.Current.IsDesignMode)
			{
				e.CanExecute = false;
				return;
			}

			e.CanExecute = true;

			var par = e.Parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.ObjectValueCommandParameter;
			if (par == null)
				return;

			// Only fills in a selection when none is held, which happens right after the item
			// source is re-read. This shows EntireControl in the combo instead of a blank.
			if (this._configurationProperty == null)
			{
				this._configurationProperty = FormattingObject.EntireControl;
				par.UpdatedValue = this._configurationProperty;
				par.Handled = true;
			}
		}

		public void ControlFormattedPropertiesCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter == null)
				return;

			// Perform action
			var par = e.Parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.ObjectValueCommandParameter;
			if (par == null)
				return;

			// Defaults to EntireControl, so a choice that no control has falls back to the
			// entire-control behaviour.
			this._configurationProperty = FormattingObject.EntireControl;
			// This is a reference comparison against the shared EntireControl instance.
			if (par.Value != (object)FormattingObject.EntireControl)
			{
				bool found = false;
				// Save selected value
				foreach (BoardBaseControl control in this.ReferenceObjs)
				{
					foreach (FormattingObject fo in control.FormattingObject)
					{
						// The chosen item may come from another control, so it is matched by
						// DisplayedName and the first control's matching instance is stored, and
						// its PropertyName becomes the prefix.
						if (fo.DisplayedName == ((FormattingObject)par.Value).DisplayedName)
						{
							this._configurationProperty = fo;
							found = true;
							break;
						}
					}
					if (found)
					{
						break;
					}
				}
			}
		}
		#endregion

		#region FontConfiguration

		public void ToolboxControlFontFamilyCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ManageFontConfigurationCanExecute("FontFamily", e,
				(object param, object value) =>
				{
					var par = param as ActiproSoftware.Windows.Controls.Ribbon.Input.FontFamilyValueCommandParameter;
					if (par == null)
						return;

					// A non-FontFamily or mixed (null) value clears the displayed family.
					par.UpdatedValue = value as FontFamily;
					par.Handled = true;
				}
					);
		}

		public void ToolboxControlFontFamilyCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ManageFontConfigurationExecute("FontFamily", e,
				(PropertyInfo propertyToSet, BoardBaseControl control, ExecutedRoutedEventArgs eventArgs) =>
				{
					var par = eventArgs.Parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.FontFamilyValueCommandParameter;
					if (par == null || propertyToSet == null)
						return;

					// A non-null PreviewValue means a live preview from hovering over the list.
					// Nothing is written then, but the parameter is still marked handled.
					if (par.PreviewValue == null)
					{
						// The undo stack comes from the first selected control, whose type must
						// expose a PageDesigner property. This lambda runs once per control and
						// part, and each entry it enqueues covers all of ReferenceObjs.
						var pageDesigner = (BoardUtilities.IBoardPageDesigner)this.ReferenceObjs[0].GetType().GetProperty("PageDesigner").GetValue(this.ReferenceObjs[0], null);
						if (pageDesigner != null)
						{
							pageDesigner.CmdStack.Enqueue(new ConfigSettingChangedCI(
								pageDesigner.CmdStack, this.ReferenceObjs, propertyToSet.Name, par.Value));
						}

						propertyToSet.SetValue(control.ConfigurationProperties, par.Value, null);
						// Other components are told per control ID that the font changed, after
						// the value is written.
						Messenger.Default.Send<FontChangedMessage>(new FontChangedMessage(control.ID));
					}

					par.Handled = true;
				}
					);
		}

		public void ToolboxControlFontSizeCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ManageFontConfigurationCanExecute("FontSize", e,
				(object param, object value) =>
				{
					var par = param as ActiproSoftware.Windows.Controls.Ribbon.Input.DoubleValueCommandParameter;
					if (par == null)
						return;

					// A mixed value (null) or a NaN size is not pushed, so the box keeps what it
					// showed before.
					if (value != null && value is double && !Double.IsNaN((double)value))
					{
						par.UpdatedValue = (double)value;
						par.Handled = true;
					}
				}
					);
		}

		public void ToolboxControlFontSizeCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ManageFontConfigurationExecute("FontSize", e,
				(PropertyInfo propertyToSet, BoardBaseControl control, ExecutedRoutedEventArgs eventArgs) =>
				{
					var par = eventArgs.Parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.DoubleValueCommandParameter;
					if (par == null || propertyToSet == null)
						return;

					// For sizes, a NaN PreviewValue marks a committed choice rather than a hover
					// preview.
					if (Double.IsNaN(par.PreviewValue))
					{
						var pageDesigner = (BoardUtilities.IBoardPageDesigner)this.ReferenceObjs[0].GetType().GetProperty("PageDesigner").GetValue(this.ReferenceObjs[0], null);
						if (pageDesigner != null)
						{
							pageDesigner.CmdStack.Enqueue(new ConfigSettingChangedCI(
								pageDesigner.CmdStack, this.ReferenceObjs, propertyToSet.Name, par.Value));
						}

						propertyToSet.SetValue(control.ConfigurationProperties, par.Value, null);
						Messenger.Default.Send<FontChangedMessage>(new FontChangedMessage(control.ID));
					}

					par.Handled = true;
				}
					);
		}

		public void ToggleBoldCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ManageFontConfigurationCanExecute("FontWeight", e,
				(object param, object value) =>
				{
					var par = param as ActiproSoftware.Windows.Controls.Ribbon.Input.CheckableCommandParameter;
					if (par == null)
						return;

					if (value != null && value is FontWeight)
					{
						FontWeight weight = ((FontWeight)value);
						// The toggle is checked only for exactly Bold; other heavy weights such as
						// Black show as unchecked.
						par.IsChecked = (weight == FontWeights.Bold);
					}
					else
					{
						par.IsChecked = false;
					}
					par.Handled = true;
				}
					);
		}

		public void ToggleBoldCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ManageFontConfigurationExecute("FontWeight", e,
				(PropertyInfo propertyToSet, BoardBaseControl control, ExecutedRoutedEventArgs eventArgs) =>
				{
					var par = eventArgs.Parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.CheckableCommandParameter;
					if (par == null || propertyToSet == null)
						return;

					var pageDesigner = (BoardUtilities.IBoardPageDesigner)this.ReferenceObjs[0].GetType().GetProperty("PageDesigner").GetValue(this.ReferenceObjs[0], null);
					if (pageDesigner != null)
					{
						pageDesigner.CmdStack.Enqueue(new ConfigSettingChangedCI(
							pageDesigner.CmdStack, this.ReferenceObjs, propertyToSet.Name, par.IsChecked.Value ? FontWeights.Normal : FontWeights.Bold));
					}

					// IsChecked holds the state shown before the click, so a checked (bold) toggle
					// writes Normal and anything else writes Bold.
					propertyToSet.SetValue(control.ConfigurationProperties, par.IsChecked == true ? FontWeights.Normal : FontWeights.Bold, null);
					Messenger.Default.Send<FontChangedMessage>(new FontChangedMessage(control.ID));
					par.Handled = true;
				}
					);
		}

		public void ToggleItalicCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ManageFontConfigurationCanExecute("FontStyle", e,
				(object param, object value) =>
				{
					var par = param as ActiproSoftware.Windows.Controls.Ribbon.Input.CheckableCommandParameter;
					if (par == null)
						return;

					if (value != null && value is FontStyle)
					{
						FontStyle style = ((FontStyle)value);
						// Only Italic checks the toggle; Oblique shows as unchecked.
						par.IsChecked = (style == FontStyles.Italic);
					}
					else
					{
						par.IsChecked = false;
					}
					par.Handled = true;
				}
					);
		}

		public void ToggleItalicCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ManageFontConfigurationExecute("FontStyle", e,
				(PropertyInfo propertyToSet, BoardBaseControl control, ExecutedRoutedEventArgs eventArgs) =>
				{
					var par = eventArgs.Parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.CheckableCommandParameter;
					if (par == null || propertyToSet == null)
						return;

					var pageDesigner = (BoardUtilities.IBoardPageDesigner)this.ReferenceObjs[0].GetType().GetProperty("PageDesigner").GetValue(this.ReferenceObjs[0], null);
					if (pageDesigner != null)
					{
						pageDesigner.CmdStack.Enqueue(new ConfigSettingChangedCI(
							pageDesigner.CmdStack, this.ReferenceObjs, propertyToSet.Name, par.IsChecked.Value ? FontStyles.Normal : FontStyles.Italic));
					}

					// Same inversion as bold: a checked toggle writes Normal and anything else
					// writes Italic.
					propertyToSet.SetValue(control.ConfigurationProperties, par.IsChecked == true ? FontStyles.Normal : FontStyles.Italic, null);
					Messenger.Default.Send<FontChangedMessage>(new FontChangedMessage(control.ID));
					par.Handled = true;
				}
					);
		}

		public void ToolboxControlIncreaseFontSizeCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Needs no parameter value, since the new size comes from each control's current size.
			e.CanExecute = (this.ReferenceObjs.Count > 0 && BoardContext.Current.IsDesignMode);
		}

		public void ToolboxControlIncreaseFontSizeCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			// The parameter still has to be non-null, or ManageFontConfigurationExecute returns
			// before this lambda runs.
			ManageFontConfigurationExecute("FontSize", e,
				(PropertyInfo propertyToSet, BoardBaseControl control, ExecutedRoutedEventArgs eventArgs) =>
				{
					// The cast to double throws if the property is not a double; parts without
					// the property are skipped, as in the other execute handlers.
					if (propertyToSet == null)
						return;
					// Each part steps from its own size, so 12 and 14 become 13 and 15 rather than
					// one shared value.
					var currentValue = (double)propertyToSet.GetValue(control.ConfigurationProperties, null);
					var pageDesigner = (BoardUtilities.IBoardPageDesigner)this.ReferenceObjs[0].GetType().GetProperty("PageDesigner").GetValue(this.ReferenceObjs[0], null);
					if (pageDesigner != null)
					{
						pageDesigner.CmdStack.Enqueue(new ConfigSettingChangedCI(
							pageDesigner.CmdStack, this.ReferenceObjs, propertyToSet.Name, currentValue + 1));
					}

					propertyToSet.SetValue(control.ConfigurationProperties, currentValue + 1, null);
					Messenger.Default.Send<FontChangedMessage>(new FontChangedMessage(control.ID));
				}
					);
		}

		public void ToolboxControlDecreaseFontSizeCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (this.ReferenceObjs.Count > 0 && BoardContext.Current.IsDesignMode);
		}

		public void ToolboxControlDecreaseFontSizeCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ManageFontConfigurationExecute("FontSize", e,
				(PropertyInfo propertyToSet, BoardBaseControl control, ExecutedRoutedEventArgs eventArgs) =>
				{
					if (propertyToSet == null)
						return;
					var currentValue = (double)propertyToSet.GetValue(control.ConfigurationProperties, null);
					var pageDesigner = (BoardUtilities.IBoardPageDesigner)this.ReferenceObjs[0].GetType().GetProperty("PageDesigner").GetValue(this.ReferenceObjs[0], null);
					if (pageDesigner != null)
					{
						pageDesigner.CmdStack.Enqueue(new ConfigSettingChangedCI(
							pageDesigner.CmdStack, this.ReferenceObjs, propertyToSet.Name, currentValue - 1));
					}

					// The written size is floored at zero: 0.5 becomes Math.Max(0, -0.5) = 0, and
					// 0 stays 0.
					propertyToSet.SetValue(control.ConfigurationProperties, Math.Max(0, currentValue - 1), null);
					Messenger.Default.Send<FontChangedMessage>(new FontChangedMessage(control.ID));
				}
					);
		}

		public void ToolboxControlApplyForegroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// When colour changes are turned off, the command is disabled and marked handled, so
			// the shared value check never runs.
			if (!m_canChangeFontColor)
			{
				e.CanExecute = false;
				e.Handled = true;
				return;
			}

			ManageFontConfigurationCanExecute("Foreground", e,
				(object param, object value) =>
				{
					// The parameter can be either a brush or an object parameter; both get the
					// common value, and a mixed or non-Brush value shows as null.
					var par = param as ActiproSoftware.Windows.Controls.Ribbon.Input.BrushValueCommandParameter;
					if (par != null)
					{
						par.UpdatedValue = value as Brush;
						par.Handled = true;
					}

					var par2 = param as ActiproSoftware.Windows.Controls.Ribbon.Input.ObjectValueCommandParameter;
					if (par2 != null)
					{
						par2.UpdatedValue = value as Brush;
						par2.Handled = true;
					}
				}
					);
		}

		public void ToolboxControlApplyForegroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ManageFontConfigurationExecute("Foreground", e,
				(PropertyInfo propertyToSet, BoardBaseControl control, ExecutedRoutedEventArgs eventArgs) =>
				{
					var par = eventArgs.Parameter as ActiproSoftware.Windows.Controls.Ribbon.Input.IValueCommandParameter;
					if (par == null || propertyToSet == null)
						return;

					// Unlike font family, previews are applied too: a non-null PreviewValue is
					// written and recorded, so hovering over colours changes the controls live.
					if (par.PreviewValue == null)
					{
						var pageDesigner = (BoardUtilities.IBoardPageDesigner)this.ReferenceObjs[0].GetType().GetProperty("PageDesigner").GetValue(this.ReferenceObjs[0], null);
						if (pageDesigner != null)
						{
							pageDesigner.CmdStack.Enqueue(new ConfigSettingChangedCI(
								pageDesigner.CmdStack, this.ReferenceObjs, propertyToSet.Name, par.Value));
						}

						// A non-Brush value becomes null through the as cast.
						propertyToSet.SetValue(control.ConfigurationProperties, par.Value as Brush, null);
					}
					else
					{
                        var pageDesigner = (BoardUtilities.IBoardPageDesigner)this.ReferenceObjs[0].GetType().GetProperty("PageDesigner").GetValue(this.ReferenceObjs[0], null);
                        if (pageDesigner != null)
                        {
                            pageDesigner.CmdStack.Enqueue(new ConfigSettingChangedCI(
                                pageDesigner.CmdStack, this.ReferenceObjs, propertyToSet.Name, par.PreviewValue));
                        }

                        propertyToSet.SetValue(control.ConfigurationProperties, par.PreviewValue as Brush, null);
					}

					Messenger.Default.Send<FontChangedMessage>(new FontChangedMessage(control.ID));
					par.Handled = true;
				}
					);
		}

		public void ToolboxControlApplyDefaultForegroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
            // As with the other fixed-value commands, only the selection and design mode are
            // checked.
            e.CanExecute = (this.ReferenceObjs.Count > 0 && BoardContext.Current.IsDesignMode);
		}

		public void ToolboxControlApplyDefaultForegroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ManageFontConfigurationExecute("Foreground", e,
				(PropertyInfo propertyToSet, BoardBaseControl control, ExecutedRoutedEventArgs eventArgs) =>
				{
					if (propertyToSet == null)
						return;
					var pageDesigner = (BoardUtilities.IBoardPageDesigner)this.ReferenceObjs[0].GetType().GetProperty("PageDesigner").GetValue(this.ReferenceObjs[0], null);
					if (pageDesigner != null)
					{
						pageDesigner.CmdStack.Enqueue(new ConfigSettingChangedCI(
							pageDesigner.CmdStack, this.ReferenceObjs, propertyToSet.Name, null));
					}

					// Writes null to the foreground property of each resolved part.
					propertyToSet.SetValue(control.ConfigurationProperties, null, null);
					Messenger.Default.Send<FontChangedMessage>(new FontChangedMessage(control.ID));
				}
					);
		}

		public void ToolboxControlApplyTransparentForegroundCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = (this.ReferenceObjs.Count > 0 && BoardContext.Current.IsDesignMode);
		}

		public void ToolboxControlApplyTransparentForegroundCommandExecute(object sender, ExecutedRoutedEventArgs e)
		{
			ManageFontConfigurationExecute("Foreground", e,
				(PropertyInfo propertyToSet, BoardBaseControl control, ExecutedRoutedEventArgs eventArgs) =>
				{
					if (propertyToSet == null)
						return;
					var pageDesigner = (BoardUtilities.IBoardPageDesigner)this.ReferenceObjs[0].GetType().GetProperty("PageDesigner").GetValue(this.ReferenceObjs[0], null);
					if (pageDesigner != null)
					{
						pageDesigner.CmdStack.Enqueue(new ConfigSettingChangedCI(
							pageDesigner.CmdStack, this.ReferenceObjs, propertyToSet.Name, Brushes.Transparent));
					}

					// Writes the shared Brushes.Transparent instance to each resolved part.
					propertyToSet.SetValue(control.ConfigurationProperties, Brushes.Transparent, null);
					Messenger.Default.Send<FontChangedMessage>(new FontChangedMessage(control.ID));
				}
					);
		}

		#endregion
		#endregion

	}
}
