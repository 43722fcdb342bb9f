/*
 * Exposes named dynamic members that read and write one property across the configuration objects
 * of several controls at once. Each registered name maps to a default value and an optional
 * accessor. Reads return the shared value when every configuration object of type T agrees and the
 * default otherwise, while writes set the value on each of them and then raise PropertyChanged.
 * Configuration objects of other types are skipped on both paths.
 */
namespace BoardToolbox
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Dynamic;
    using System.Linq;
    using System.Reflection;
    using BoardBaseClasses;

    public class DynamicPropertyBag<T>: DynamicObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Keyed by member name; Item1 is the default returned when values differ, and Item2
        /// optionally maps a configuration object to a PropertyInfo and the instance that property
        /// belongs to.
        /// </summary>
        private readonly Dictionary<string, Tuple<object, Func<T, Tuple<PropertyInfo, object>>>> _dictionary = new Dictionary<string, Tuple<object, Func<T, Tuple<PropertyInfo, object>>>>();
        private readonly ReadOnlyCollection<BoardBaseControl> _referenceObjs;

        public DynamicPropertyBag(ReadOnlyCollection<BoardBaseControl> referenceObjs)
        {
            _referenceObjs = referenceObjs;
        }

        public void AddProperty(string propertyName, object defaultValue)
        {
            // Without an accessor, the member name must also name a property on each configuration
            // object's runtime type. Dictionary.Add throws if the name is already registered.
            _dictionary.Add(propertyName, new Tuple<object, Func<T, Tuple<PropertyInfo, object>>>(defaultValue, null));
        }

        public void AddProperty(string propertyName, object defaultValue, Func<T, Tuple<PropertyInfo, object>> getPropertyValue)
        {
            _dictionary.Add(propertyName, new Tuple<object, Func<T, Tuple<PropertyInfo, object>>>(defaultValue, getPropertyValue));
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            Tuple<object, Func<T, Tuple<PropertyInfo, object>>> outTuple;
            // Unregistered names read as null and still return true, so the dynamic binder does
            // not throw for an unknown member.
            _dictionary.TryGetValue(binder.Name, out outTuple);
            // In order to touch nested objects we need to use func
            if (outTuple != null)
            {
                if (outTuple.Item2 == null)
                {
                    result = GetPropertyValue<T, object>(outTuple.Item1, cp => cp.GetType().GetProperty(binder.Name).GetValue(cp));
                }
                else
                {
                    result = GetPropertyValue<T, object>(outTuple.Item1, cp =>
                    {
                        var invokeResult = outTuple.Item2.Invoke(cp);
                        return invokeResult.Item1.GetValue(invokeResult.Item2);
                    });
                }
            }
            else
            {
                result = null;
            }
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            Tuple<object, Func<T, Tuple<PropertyInfo, object>>> outTuple;
            _dictionary.TryGetValue(binder.Name, out outTuple);
            // In order to touch nested objects we need to use func
            if (outTuple != null)
            {
                if (outTuple.Item2 == null)
                {
                    // The property is looked up by name on each object's runtime type, so objects
                    // of different types derived from T each resolve their own property.
                    SetPropertyValues<T>(cp => SetValueToProperty(cp.GetType().GetProperty(binder.Name), cp, value));
                }
                else
                {
                    // The accessor runs twice per object, once for the PropertyInfo and once for
                    // the target instance.
                    SetPropertyValues<T>(cp => SetValueToProperty(outTuple.Item2.Invoke(cp).Item1, outTuple.Item2.Invoke(cp).Item2, value));
                }
                // Raised only for registered names, after every object has been written; writes to
                // unknown names are accepted and do nothing.
                OnPropertyChanged(binder.Name);
            }
            return true;
        }

        private void SetValueToProperty(PropertyInfo propertyInfo, object objectToSet, object value)
        {
            // Nullable properties convert to their underlying type: for an int? property, the
            // string "5" becomes the int 5, and null is stored as null without conversion.
            Type type = IsNullableType(propertyInfo.PropertyType) ? Nullable.GetUnderlyingType(propertyInfo.PropertyType) : propertyInfo.PropertyType;
            object setValue = value == null && IsNullableType(propertyInfo.PropertyType) ? null : Convert.ChangeType(value, type);
            propertyInfo.SetValue(objectToSet, setValue);
        }

        private static bool IsNullableType(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        protected U GetPropertyValue<T0, U>(U defaultValue, Func<T0, U> getProperty)
        {
            // With no configuration objects of type T0 the loop never runs and the default is
            // returned.
            var value = defaultValue;

            bool first = true;
            foreach (var element in _referenceObjs.Select(item => item.ConfigurationProperties).OfType<T0>())
            {
                if (first)
                {
                    // The first object's value becomes the candidate, and every later one must
                    // equal it. Example: values 2, 2, 3 return the default; 2, 2, 2 return 2.
                    value = getProperty(element);
                    first = false;
                }
                else
                {
                    // Comparison uses the static Equals, so null values compare without
                    // throwing.
                    if (!Equals(getProperty(element), value))
                    {
                        return defaultValue;
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Applies the setter to every configuration object of type T0, in the order of the
        /// reference list.
        /// </summary>
        protected void SetPropertyValues<T0>(Action<T0> setProperty)
        {
            foreach (var element in _referenceObjs.Select(item => item.ConfigurationProperties).OfType<T0>())
            {
                setProperty(element);
            }
        }
    }
}
