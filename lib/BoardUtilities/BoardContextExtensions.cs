using System;

namespace BoardUtilities
{
    /// <summary>
    /// Makes a client context the current one of a thread, for work that runs on worker threads
    /// (which do not inherit it).
    /// </summary>
    public static class BoardContextExtensions
    {
        [ThreadStatic]
        private static IBoardContext _threadContext;

        /// <summary>
        /// Makes <paramref name="context"/> the context of the calling thread until the returned
        /// object is disposed, when the previous one comes back. A null context changes nothing.
        /// </summary>
        public static IDisposable AsCurrent(this IBoardContext context)
        {
            return new ContextScope(context);
        }

        /// <summary>
        /// Restores the previous thread context when disposed.
        /// </summary>
        private sealed class ContextScope : IDisposable
        {
            private readonly IBoardContext _previous;
            private readonly bool _changed;
            private bool _disposed;

            public ContextScope(IBoardContext context)
            {
                _previous = _threadContext;
                if (context != null)
                {
                    _threadContext = context;
                    _changed = true;
                }
            }

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }
                _disposed = true;
                if (_changed)
                {
                    _threadContext = _previous;
                }
            }
        }
    }
}
