using System;
using System.Threading.Tasks;

namespace Fennotra.Hybrid.WebHandlers
{
    /// <summary>
    /// Runs an async call to its end from synchronous code. The call starts on the thread pool, so
    /// a caller holding a UI or other single-thread context cannot deadlock on its continuations.
    /// </summary>
    public static class AsyncHelper
    {
        public static TResult RunSync<TResult>(Func<Task<TResult>> func)
        {
            return Task.Run(func).GetAwaiter().GetResult();
        }
    }
}
