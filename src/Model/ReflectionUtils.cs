/*
 * Reflection helpers over the toolbox assembly. They list control and configuration-properties
 * types and the designer-serializable properties each type declares.
 * GetConfigurationPropertiesEnums builds both type lists, maps them through
 * GetSerializableDictionary and collects the enum and third-party property types they use. Fixed
 * tables name properties whose types need replacing or that must be ignored. HasDefaultValue and
 * GetFriendlyTypeName turn default values and types into C# source text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using BoardSharedStructures;
using BoardToolbox.Controls;
using BoardToolbox.Controls.DXGrid;
using BoardUtilities;
using System.Windows.Documents;



namespace BoardToolbox.Model
{
    public static class ReflectionUtils
    {
        public static readonly string ModelsNamespace = "Board.Models.OldScreen";


        public static List<Type> GetConfigurationPropertiesTypes()
        {
            var tbTypes = typeof(ControlConfigurationProperties);

            Assembly myNamespace = typeof(BoardToolboxControl).Assembly;

            // Collects every type in the toolbox assembly that derives from
            // ControlConfigurationProperties; the base type itself is excluded from the query and
            // appended at the end of the list.
            List<Type> types =
                 (myNamespace.GetTypes().Where(t => t != tbTypes && tbTypes.IsAssignableFrom(t))).ToList();

            types.Add(tbTypes);
            return types.ToList();
        }

        public static IEnumerable<PropertyInfo> GetSerializableProperties(Type screenType)
        {
            // DeclaredOnly keeps inherited properties out, so each type reports only its own. A
            // property with no DesignerSerializationVisibility attribute is excluded. The query is
            // lazy and is evaluated again on every enumeration.
            var props = screenType.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .Where(p =>
                {
                    var attr = p.GetCustomAttribute<DesignerSerializationVisibilityAttribute>(true);

                    return attr != null && attr.Visibility != DesignerSerializationVisibility.Hidden;
                });
            return props;
        }

        public static List<Type> GetAllToolboxControlsTypes()
        {
            var typeToExclude = typeof(DXWindowedGridControl);

            // Exclusion is by simple name: DXWindowedGridControl and every type assignable to it,
            // plus HeatmapControl and RtfControl. Any other type with one of those names is
            // dropped as well.
            var toRemove = new HashSet<String>(
                           (typeof(BoardToolboxControl).Assembly.GetTypes()
                            .Where(t => typeToExclude.IsAssignableFrom(t)))
                           .Select(t => t.Name))
               {
                   typeof(HeatmapControl).Name,
                   typeof(RtfControl).Name,
               };

            var tbTypes = typeof(BoardToolboxControl);

            Assembly myNamespace = typeof(BoardToolboxControl).Assembly;
            List<Type> types =
                 myNamespace.GetTypes().Where(t => t != tbTypes && tbTypes.IsAssignableFrom(t) && !toRemove.Contains(t.Name)).ToList();
            // The base class and the two helper types are appended after the filtered subclasses.
            types.Add(tbTypes);
            types.Add(typeof(CockpitPosition)); //Need to add this type too
            types.Add(typeof(BlockColorizerInfo));

            return types;
        }

        public static Dictionary<Type, IEnumerable<PropertyInfo>> GetSerializableDictionary(List<Type> types)
        {
            // ToDictionary throws if the list contains the same type twice.
            return types.ToDictionary(key => key,
                                      key => GetSerializableProperties(key));
        }

        public static HashSet<Type> GetConfigurationPropertiesEnums()
        {
            List<Type> tbTypes = GetConfigurationPropertiesTypes();
            Dictionary<Type, IEnumerable<PropertyInfo>> serializableDictionary = GetSerializableDictionary(tbTypes);

            Dictionary<Type, IEnumerable<PropertyInfo>> serializableDictionaryToolboxControls = GetSerializableDictionary(GetAllToolboxControlsTypes());
            foreach (KeyValuePair<Type, IEnumerable<PropertyInfo>> keyValue in serializableDictionaryToolboxControls)
            {
                // Add throws if a toolbox control type is also in the configuration-properties
                // list.
                serializableDictionary.Add(keyValue.Key, keyValue.Value);
            }

            var collection = new HashSet<Type>();

            foreach (var item in serializableDictionary)
            {
                foreach (var propInfo in item.Value)
                {
                    //Telerik, Infragistics, Enums
                    if (propInfo.PropertyType.Namespace.Contains("Telerik") ||
                        propInfo.PropertyType.Namespace.Contains("Infragistics") ||
                        (propInfo.PropertyType.IsEnum &&
                         propInfo.PropertyType.Namespace.Contains(typeof(BoardToolboxControl).Namespace)))
                    {
                        collection.Add(propInfo.PropertyType);
                    }
                }
            }

            return collection;
        }

        public static Dictionary<Type, Tuple<bool, string, string, string>> GetClassesWithUnwritableTypes()
        {

            var toReturn = new Dictionary<Type, Tuple<bool, string, string, string>>();

            //Tuple< start of file, Original property name, New type, File to include>

            toReturn.Add(typeof(HeatmapControl), Tuple.Create(false, "ColorizerByBlockGuid", "Dictionary<Guid, BlockColorizerInfo>", "BoardToolboxControlWithLayout"));
            // Both of these entries leave the last tuple item empty.
            toReturn.Add(typeof(CompositeContainerBaseModel), Tuple.Create(false, "ObjectsPerc", "ObservableCollection<double>", ""));
            toReturn.Add(typeof(SeriesAttributes), Tuple.Create(false, "Colors", "Dictionary<string, string>", ""));


            return toReturn;
        }

        /// <summary>
        /// Some controls will receive a new object that has similar type as a view. This objects might
        /// not be inherented and we need to make sure they are treated as this view type.
        /// </summary>
        public static Dictionary<Type, HashSet<string>> GetAllToolboxControlsPropertiesToIgnore()
        {
            var toReturn = new Dictionary<Type, HashSet<string>>();

            // Property names are taken from lambdas through GetPropertyName, so renaming a
            // property updates these entries at compile time.
            toReturn.Add(typeof(BoardToolboxControlWithLayout),
            new HashSet<string>() { GetPropertyName<BoardToolboxControlWithLayout, Layout>(ctrl => ctrl.Layout) });

            toReturn.Add(typeof(RtfControl),
                      new HashSet<string>() { GetPropertyName<RtfControl, FlowDocument>(ctrl => ctrl.OriginalDoc) });

            toReturn.Add(typeof(BoardBaseContainerControl), new HashSet<string>() { GetPropertyName<BoardBaseContainerControl, ATOEntityConfigurationHashtable>(ctrl => ctrl.ATOEntityConfiguration) });

            return toReturn;
        }

        /// <summary>
        /// It could happen that controls were painted before we set this in the model, Then when we load the screen afterwards
        /// with new values, we will not have problems.
        /// </summary>
        public static Dictionary<Type, HashSet<string>> GetAllControlsConfigurationPropertiesToIgnore()
        {
            // A new empty dictionary is returned on every call.
            return new Dictionary<Type, HashSet<string>>();
        }

        /// <summary>
        /// It's necessary to know the type of the properties the class has inside of it.
        /// This becasue we could receive a base type instead of the real one, or go further and try the children type.
        /// This resoult given by this method can also used to detect differences.
        /// </summary>
        public static Dictionary<Type, string> GetAllPrefix(Type type)
        {
            var types = type.Assembly.GetTypes();
            var objects = new List<Type>();

            foreach (var tp in types)
            {
                var obj = Assembly.GetExecutingAssembly().CreateInstance(tp.Name);

                if (obj == null)
                {
                    throw new NotImplementedException();
                }

                objects.Add(obj.GetType());
            }

            return null;
        }

        #region Delegates

        //This methods uses a lamda expression: http://msdn.microsoft.com/en-us/library/bb397687.aspx

        /// <summary>
        /// Returns the name of a given property in type T. 
        /// </summary>
        public static string GetPropertyName<T, P>(Expression<Func<T, P>> action) where T : class
        {
            // The cast throws InvalidCastException when the lambda body is not a member access.
            // For example, ctrl => ctrl.Layout yields "Layout".
            var expression = (MemberExpression)action.Body;

            return expression.Member.Name;
        }

        #endregion

        /// <summary>
        /// This method will only check if the current property has a default as a DefaultValueAttribute, but will assume
        /// that the types are the same as defined in the Model C#.
        /// </summary>
        public static bool HasDefaultValue(PropertyInfo type, out string obj)
        {
            obj = string.Empty;

            // inherit is false, so only an attribute placed directly on this property counts.
            var attribute = type.GetCustomAttribute(typeof(DefaultValueAttribute), false);

            if (attribute == null)
            {
                return false;
            }

            var f = (DefaultValueAttribute)attribute;
            var value = f.Value;

            if (value == null)
            {
                // Results by case: a null default gives "null", an empty string gives a pair of
                // quotes, and a single space gives a quoted space.
                obj = "null";
                return true;
            }

            if (value.ToString() == string.Empty)
            {
                obj = "\"\"";
                return true;
            }
            else if (value.ToString() == " ")
            {
                obj = (char)34 + " " + (char)34;
                return true;
            }
            else
            {
                obj = value.ToString();

                if (type.PropertyType == typeof(string))
                {
                    // A string property's default is wrapped in quotes, so a string default such
                    // as "False" stays quoted and is not treated as a bool below.
                    obj = (char)34 + obj + (char)34;
                }

                if (value.GetType().IsEnum)
                {
                    // An enum default is prefixed with the property type's name, for example a
                    // default Bar on a property of type Foo gives "Foo.Bar".
                    obj = type.PropertyType.Name + "." + obj;
                }

                bool boolValue;

                // A bool default of true is written as lowercase "true", while a default of false
                // makes the method return false, as if no default existed. Other values, such as
                // 5, pass through unchanged.
                if (Boolean.TryParse(obj, out boolValue))
                {
                    if (!boolValue)
                    {
                        return false;
                    }

                    obj = "true";
                }

                return true;
            }
        }

        /// <summary>
        /// All the current Toolboxes set as a wrapper class.
        /// </summary>
        public static ConfigurationPropertiesModelsWrapper GetDefaultToolboxes()
        {
            // Returns new instances each call, one DataView and one NewChart configuration.
            return new ConfigurationPropertiesModelsWrapper()
            {
                Properties =
                    new List<ControlConfigurationProperties>()
                       {
                           new DataViewConfigurationProperties(),
                           new NewChartConfigurationProperties()
                       }.ToArray()
            };
        }

        public static string GetFriendlyTypeName(Type type)
        {
            if (type.IsGenericParameter)
            {
                // An open generic parameter has no full name, so its bare name such as "T" is
                // used.
                return type.Name;
            }

            if (!type.IsGenericType)
            {
                return type.FullName;
            }

            var builder = new System.Text.StringBuilder();
            var name = type.Name;
            var index = name.IndexOf("`");
            // The backtick and arity are cut from the name. For example, Dictionary<string,
            // List<int>> becomes "System.Collections.Generic.Dictionary<System.String,
            // System.Collections.Generic.List<System.Int32>>", with the arguments formatted
            // recursively.
            builder.AppendFormat("{0}.{1}", type.Namespace, name.Substring(0, index));
            builder.Append('<');
            var first = true;
            foreach (var arg in type.GetGenericArguments())
            {
                if (!first)
                {
                    builder.Append(", ");
                }

                builder.Append(GetFriendlyTypeName(arg));
                first = false;
            }

            builder.Append('>');
            return builder.ToString();
        }
    }

    #region Config models wrapper

    /// <summary>
    /// Holds an array of configuration-properties models, as built by GetDefaultToolboxes.
    /// </summary>
    public class ConfigurationPropertiesModelsWrapper
    {
        public ControlConfigurationProperties[] Properties { get; set; }
    }

    #endregion
}
