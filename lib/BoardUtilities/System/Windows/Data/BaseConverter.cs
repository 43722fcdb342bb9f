using System;
using System.Windows.Markup;

namespace System.Windows.Data
{
    /// <summary>
    /// Base of the product's converters, so XAML can use them as markup extensions
    /// (<c>Converter={local:MyConverter}</c>) without declaring a resource. Every use receives
    /// the same shared instance of <typeparamref name="T"/>. The converter interfaces are
    /// implemented by the subclasses.
    /// </summary>
    /// <typeparam name="T">The converter class itself.</typeparam>
    public abstract class BaseConverter<T> : MarkupExtension
    {
        private static readonly object _sync = new object();
        private static T _instance;
        private static bool _created;

        /// <summary>
        /// Returns the shared instance of <typeparamref name="T"/>, creating it on first use.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (!_created)
            {
                lock (_sync)
                {
                    if (!_created)
                    {
                        _instance = (T)Activator.CreateInstance(typeof(T), true);
                        _created = true;
                    }
                }
            }
            return _instance;
        }
    }
}
