using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace BoardSilverlightSharedStructures
{
    /// <summary>
    /// Reads the attributes that describe enum values: their description, their category and
    /// their board string.
    /// </summary>
    public static class EnumUtils
    {
        /// <summary>
        /// The values of an enum whose category is the filter's text, in declaration order. An
        /// enum value as filter matches under each of its names.
        /// </summary>
        public static IEnumerable GetFiltered(Type enumType, object filter)
        {
            var result = new List<object>();
            if (enumType == null || !enumType.IsEnum || filter == null)
            {
                return result;
            }
            var categories = filter is Enum
                ? Enum.GetNames(filter.GetType()).Where(name => Enum.Parse(filter.GetType(), name).Equals(filter)).ToList()
                : new List<string> { filter.ToString() };
            foreach (FieldInfo field in enumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                var attribute = (CategoryAttribute)Attribute.GetCustomAttribute(field, typeof(CategoryAttribute));
                if (attribute != null && categories.Contains(attribute.Category))
                {
                    result.Add(field.GetValue(null));
                }
            }
            return result;
        }

        /// <summary>
        /// The board string of a value, or the value's name when it has none.
        /// </summary>
        public static string GetBoardString(Enum value)
        {
            var attribute = GetAttribute<BoardStringAttribute>(value);
            return attribute != null ? attribute.Value : value.ToString();
        }

        /// <summary>
        /// The category of a value, or null when it has none.
        /// </summary>
        public static string GetCategory(Enum value)
        {
            var attribute = GetAttribute<CategoryAttribute>(value);
            return attribute != null ? attribute.Category : null;
        }

        /// <summary>
        /// The description of a value, or the value's name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var attribute = GetAttribute<DescriptionAttribute>(value);
            return attribute != null ? attribute.Description : value.ToString();
        }

        private static T GetAttribute<T>(Enum value) where T : Attribute
        {
            if (value == null)
            {
                return null;
            }
            FieldInfo field = value.GetType().GetField(value.ToString());
            return field == null ? null : (T)Attribute.GetCustomAttribute(field, typeof(T));
        }
    }
}
