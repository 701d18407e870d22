using System;
using System.Threading;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Implements asynchronous helper methods.
    /// </summary>
    public static class AsyncHelpers
    {
        /// <summary>
        /// Executes an asynchronous task on the current thread.
        /// </summary>
        /// <param name="task">The task to be executed.</param>
        public static void RunSynchronously(Func<Task> task)
        {
            // The caller's context is saved here and put back after the loop, so this call leaves
            // the thread's context as it found it.
            var oldContext = SynchronizationContext.Current;
            var exclusiveContext = new ExclusiveSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(exclusiveContext);
            // Posting the delegate instead of calling it starts the task inside the message loop,
            // so its awaits resume on this thread. EndMessageLoop sits in finally so the loop
            // stops whether the task completes or throws.
            exclusiveContext.Post(async _ =>
            {
                try
                {
                    await task();
                }
                catch (Exception e)
                {
                    // The failure is recorded on the context before it is rethrown from the async
                    // delegate.
                    exclusiveContext.InnerException = e;
                    throw;
                }
                finally
                {
                    exclusiveContext.EndMessageLoop();
                }
            }, null);
            try
            {
                exclusiveContext.BeginMessageLoop();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(oldContext);
            }
        }

        /// <summary>
        /// Executes an asynchronous task on the current thread.
        /// </summary>
        /// <typeparam name="T">Specifies the return type of the executed task.</typeparam>
        /// <param name="task">The task to be executed.</param>
        /// <returns>The result of the task.</returns>
        public static T RunSynchronously<T>(Func<Task<T>> task)
        {
            var oldContext = SynchronizationContext.Current;
            var exclusiveContext = new ExclusiveSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(exclusiveContext);
            // retVal stays default until the awaited task assigns it; that assignment runs before
            // EndMessageLoop, so the value is set by the time the loop returns.
            T retVal = default;
            exclusiveContext.Post(async _ =>
            {
                try
                {
                    retVal = await task();
                }
                catch (Exception e)
                {
                    exclusiveContext.InnerException = e;
                    throw;
                }
                finally
                {
                    exclusiveContext.EndMessageLoop();
                }
            }, null);
            try
            {
                exclusiveContext.BeginMessageLoop();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(oldContext);
            }
            return retVal;
        }
    }
}
