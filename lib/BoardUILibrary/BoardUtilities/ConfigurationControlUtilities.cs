using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using BoardBaseClasses;
using BoardSharedStructures.BoardBaseClasses;

namespace BoardUtilities
{
    /// <summary>
    /// What the configuration panels share: reading and writing one setting, by the name of its
    /// property, on all the controls a panel configures, and the command handling built on that.
    /// </summary>
    public static class ConfigurationControlUtilities
    {
        /// <summary>
        /// Decides whether a command that changes the given setting can run: only in design mode,
        /// with at least one control configured, every one of which has the setting. When it can,
        /// the common value of the setting is handed to the ribbon control through the command
        /// parameter, so the control shows it.
        /// </summary>
        /// <param name="propertyName">The name of the property in the settings of the controls.</param>
        /// <param name="control">The panel whose configured controls are read.</param>
        /// <param name="e">The query of the command.</param>
        public static void ManageCanExecute(string propertyName, IConfigurationControl control, CanExecuteRoutedEventArgs e)
        {
            var controls = control == null ? null : control.ReferenceObjs;
            if (controls == null || controls.Count == 0 || !BoardContext.Current.IsDesignMode)
            {
                e.CanExecute = false;
                return;
            }

            foreach (var configured in controls)
            {
                if (FindProperty(configured, propertyName) == null)
                {
                    e.CanExecute = false;
                    return;
                }
            }

            e.CanExecute = true;
            ReportValue(e.Parameter, GetCommonValue(propertyName, controls));
        }

        /// <summary>
        /// Runs a command that changes the given setting: the value carried by the command
        /// parameter is written to every configured control. A value only previewed by the ribbon is
        /// not written. A checkable control's parameter holds the state before the click, so its
        /// opposite is written.
        /// </summary>
        /// <param name="propertyName">The name of the property in the settings of the controls.</param>
        /// <param name="control">The panel whose configured controls are changed.</param>
        /// <param name="e">The execution of the command.</param>
        /// <returns>The common value of the setting afterwards; null when the controls differ.</returns>
        public static object ManageExecute(string propertyName, IConfigurationControl control, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter == null)
                return null;

            object value;
            var valueParameter = e.Parameter as IValueCommandParameter;
            var checkableParameter = e.Parameter as ICheckableCommandParameter;
            if (valueParameter != null)
            {
                valueParameter.Handled = true;
                if (IsPreview(valueParameter.PreviewValue))
                    return GetCommonValue(propertyName, control);
                value = valueParameter.Value;
            }
            else if (checkableParameter != null)
            {
                checkableParameter.Handled = true;
                value = checkableParameter.IsChecked != true;
            }
            else
            {
                value = e.Parameter;
            }

            SetCommonValue(propertyName, value, control);
            return GetCommonValue(propertyName, control);
        }

        /// <summary>
        /// Writes the value to the given setting of every configured control that has it. The value
        /// is converted to the type of the setting when it is given in another form, for example a
        /// number given as text.
        /// </summary>
        /// <param name="propertyName">The name of the property in the settings of the controls.</param>
        /// <param name="value">The value to write.</param>
        /// <param name="control">The panel whose configured controls are changed.</param>
        public static void SetCommonValue(string propertyName, object value, IConfigurationControl control)
        {
            var controls = control == null ? null : control.ReferenceObjs;
            if (controls == null)
                return;

            foreach (var configured in controls)
            {
                var property = FindProperty(configured, propertyName);
                if (property == null || !property.CanWrite)
                    continue;
                property.SetValue(configured.ConfigurationProperties, ConvertTo(value, property.PropertyType), null);
            }
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Reads the given setting of the configured controls.
        /// </summary>
        /// <param name="propertyName">The name of the property in the settings of the controls.</param>
        /// <param name="control">The panel whose configured controls are read.</param>
        /// <returns>The value all the controls share; null when they differ or when there are none.</returns>
        public static object GetCommonValue(string propertyName, IConfigurationControl control)
        {
            return GetCommonValue(propertyName, control == null ? null : control.ReferenceObjs);
        }

        /// <summary>
        /// Reads the given setting of the given controls.
        /// </summary>
        /// <param name="propertyName">The name of the property in the settings of the controls.</param>
        /// <param name="controls">The controls to read.</param>
        /// <returns>The value all the controls share; null when they differ, when one of them lacks
        /// the setting, or when there are none.</returns>
        public static object GetCommonValue(string propertyName, IEnumerable<BoardBaseControl> controls)
        {
            if (controls == null)
                return null;

            object common = null;
            bool first = true;
            foreach (var configured in controls)
            {
                var property = FindProperty(configured, propertyName);
                if (property == null || !property.CanRead)
                    return null;

                object value = property.GetValue(configured.ConfigurationProperties, null);
                if (first)
                {
                    common = value;
                    first = false;
                }
                else if (!Equals(common, value))
                {
                    return null;
                }
            }
            return common;
        }

        private static PropertyInfo FindProperty(BoardBaseControl control, string propertyName)
        {
            if (control == null || control.ConfigurationProperties == null || string.IsNullOrEmpty(propertyName))
                return null;
            return control.ConfigurationProperties.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public);
        }

        /// <summary>
        /// Whether a ribbon parameter carries a value only to be shown for a moment: numbers use NaN
        /// for "no value", other values null.
        /// </summary>
        private static bool IsPreview(object previewValue)
        {
            if (previewValue == null)
                return false;
            if (previewValue is double)
                return !double.IsNaN((double)previewValue);
            return true;
        }

        /// <summary>
        /// Hands the current value of a setting back to the ribbon control that queried the command.
        /// A value the parameter cannot hold is left out, and the control keeps what it shows.
        /// </summary>
        private static void ReportValue(object parameter, object value)
        {
            var checkableParameter = parameter as ICheckableCommandParameter;
            if (checkableParameter != null)
            {
                checkableParameter.IsChecked = value is bool ? (bool?)(bool)value : null;
                checkableParameter.Handled = true;
                return;
            }

            var valueParameter = parameter as IValueCommandParameter;
            if (valueParameter == null)
                return;
            try
            {
                valueParameter.UpdatedValue = value;
                valueParameter.Handled = true;
            }
            catch (InvalidCastException)
            {
            }
        }

        private static object ConvertTo(object value, Type targetType)
        {
            if (value == null || targetType.IsInstanceOfType(value))
                return value;

            var underlying = Nullable.GetUnderlyingType(targetType) ?? targetType;
            var converter = TypeDescriptor.GetConverter(underlying);
            if (converter != null && converter.CanConvertFrom(value.GetType()))
                return converter.ConvertFrom(null, System.Globalization.CultureInfo.InvariantCulture, value);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(underlying) && !underlying.IsEnum)
                return Convert.ChangeType(value, underlying, System.Globalization.CultureInfo.InvariantCulture);
            return value;
        }
    }
}
