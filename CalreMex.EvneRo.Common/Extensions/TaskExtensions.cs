using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Extensions
{
    /// <summary>
    /// Provides extension methods for <see cref="Task"/>.
    /// </summary>
    public static class TaskExtensions
    {
        /// <summary>
        /// Lets the task run on without being awaited; its failure is observed so it is not
        /// reported as unobserved.
        /// </summary>
        public static void Forget(this Task task)
        {
            task?.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
