using System;
using System.Globalization;
using System.Threading;

namespace BoardSharedStructures
{
    /// <summary>
    /// Running code under a given culture.
    /// </summary>
    public static class CultureInfoExtensions
    {
        /// <summary>
        /// Makes the culture the current thread's culture and UI culture until the returned object
        /// is disposed, which puts the previous ones back.
        /// </summary>
        public static IDisposable AsCurrent(this CultureInfo culture)
        {
            return new CultureScope(culture);
        }

        private sealed class CultureScope : IDisposable
        {
            private readonly CultureInfo _previousCulture;
            private readonly CultureInfo _previousUICulture;
            private bool _disposed;

            public CultureScope(CultureInfo culture)
            {
                var thread = Thread.CurrentThread;
                _previousCulture = thread.CurrentCulture;
                _previousUICulture = thread.CurrentUICulture;
                if (culture != null)
                {
                    thread.CurrentCulture = culture;
                    thread.CurrentUICulture = culture;
                }
            }

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }
                _disposed = true;
                Thread.CurrentThread.CurrentCulture = _previousCulture;
                Thread.CurrentThread.CurrentUICulture = _previousUICulture;
            }
        }
    }
}
