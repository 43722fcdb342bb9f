using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace BoardUtilities
{
    /// <summary>
    /// The undo step of a setting changed on the selected controls: one property, found on each
    /// control's configuration properties or else on the control itself, set to one value. The
    /// values the controls had when the step was recorded are put back on undo.
    /// </summary>
    public class ConfigSettingChangedCI : CommandItem
    {
        private const string ConfigurationPropertiesName = "ConfigurationProperties";

        private readonly string _propertyName;
        private readonly object _newValue;
        private readonly List<Guid> _controlIds = new List<Guid>();
        private readonly Dictionary<Guid, object> _originalValues = new Dictionary<Guid, object>();

        /// <summary>
        /// Records the change of a property of the given controls to a new value; the controls
        /// still hold their old value.
        /// </summary>
        public ConfigSettingChangedCI(CommandStack commandStack, IEnumerable<FrameworkElement> referenceObjs, string propertyName, object newValue)
            : base(commandStack)
        {
            _propertyName = propertyName;
            _newValue = newValue;
            if (referenceObjs == null)
            {
                return;
            }
            foreach (IBoardToolboxControl control in referenceObjs.OfType<IBoardToolboxControl>())
            {
                if (_originalValues.ContainsKey(control.ID))
                {
                    continue;
                }
                object target;
                PropertyInfo property = FindProperty(control, propertyName, out target);
                if (property == null || !property.CanRead)
                {
                    continue;
                }
                _controlIds.Add(control.ID);
                _originalValues.Add(control.ID, property.GetValue(target, null));
            }
        }

        /// <summary>
        /// Changing a setting keeps the steps that can be redone.
        /// </summary>
        public override bool NeedsStackClearing
        {
            get { return false; }
        }

        /// <summary>
        /// Puts back the values the controls had.
        /// </summary>
        public override void Undo()
        {
            foreach (Guid id in _controlIds)
            {
                SetValue(id, _originalValues[id]);
            }
        }

        /// <summary>
        /// Sets the new value again.
        /// </summary>
        public override void Redo()
        {
            foreach (Guid id in _controlIds)
            {
                SetValue(id, _newValue);
            }
        }

        /// <summary>
        /// Absorbs a repeated recording of the same change (same property, controls and value),
        /// keeping the values recorded first.
        /// </summary>
        public override bool Merge(CommandItem newitem)
        {
            var other = newitem as ConfigSettingChangedCI;
            if (other == null || other == this || other._propertyName != _propertyName || !Equals(other._newValue, _newValue))
            {
                return false;
            }
            return other._controlIds.Count == _controlIds.Count && other._controlIds.All(_controlIds.Contains);
        }

        private void SetValue(Guid id, object value)
        {
            var control = FindInDesigner(id) as IBoardToolboxControl;
            if (control == null)
            {
                return;
            }
            object target;
            PropertyInfo property = FindProperty(control, _propertyName, out target);
            if (property != null && property.CanWrite)
            {
                property.SetValue(target, value, null);
            }
        }

        /// <summary>
        /// The property on the control's configuration properties, or else on the control.
        /// </summary>
        private static PropertyInfo FindProperty(object control, string propertyName, out object target)
        {
            target = null;
            if (control == null || string.IsNullOrEmpty(propertyName))
            {
                return null;
            }
            PropertyInfo configurationProperty = control.GetType().GetProperty(ConfigurationPropertiesName, BindingFlags.Public | BindingFlags.Instance);
            object configuration = configurationProperty == null ? null : configurationProperty.GetValue(control, null);
            if (configuration != null)
            {
                PropertyInfo property = GetProperty(configuration.GetType(), propertyName);
                if (property != null)
                {
                    target = configuration;
                    return property;
                }
            }
            PropertyInfo own = GetProperty(control.GetType(), propertyName);
            if (own != null)
            {
                target = control;
            }
            return own;
        }

        /// <summary>
        /// The public instance property of that name; the most derived one when a class hides a
        /// property of its base.
        /// </summary>
        private static PropertyInfo GetProperty(Type type, string propertyName)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.Name == propertyName && p.GetIndexParameters().Length == 0)
                .OrderByDescending(p => Depth(p.DeclaringType))
                .FirstOrDefault();
        }

        private static int Depth(Type type)
        {
            int depth = 0;
            for (Type t = type; t != null; t = t.BaseType)
            {
                depth++;
            }
            return depth;
        }
    }
}
