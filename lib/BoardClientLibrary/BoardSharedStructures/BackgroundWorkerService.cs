using System;
using System.ComponentModel;

namespace BoardSharedStructures
{
    /// <summary>
    /// The default background worker service: a <see cref="BackgroundWorker"/> per call.
    /// </summary>
    public class BackgroundWorkerService : IBackgroundWorkerService
    {
        /// <summary>
        /// Runs <paramref name="work"/> in the background, then calls <paramref name="completed"/>
        /// with its result, or <paramref name="failed"/> with its exception, on the thread that
        /// started it.
        /// </summary>
        public void Execute<TArg, TResult>(TArg argument, Func<TArg, TResult> work, Action<TResult> completed, Action<Exception> failed)
        {
            var worker = new BackgroundWorker();
            worker.DoWork += (sender, e) => e.Result = work((TArg)e.Argument);
            worker.RunWorkerCompleted += (sender, e) =>
            {
                if (e.Error != null)
                {
                    if (failed != null)
                    {
                        failed(e.Error);
                    }
                }
                else if (completed != null)
                {
                    completed((TResult)e.Result);
                }
            };
            worker.RunWorkerAsync(argument);
        }
    }
}
