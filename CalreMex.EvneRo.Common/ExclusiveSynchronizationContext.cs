using System;
using System.Collections.Generic;
using System.Threading;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// A synchronization context that runs posted work on the thread that called
    /// <see cref="BeginMessageLoop"/>, one item at a time, until <see cref="EndMessageLoop"/>.
    /// </summary>
    public class ExclusiveSynchronizationContext : SynchronizationContext
    {
        private readonly AutoResetEvent workItemsWaiting = new AutoResetEvent(false);
        private readonly Queue<Tuple<SendOrPostCallback, object>> items = new Queue<Tuple<SendOrPostCallback, object>>();
        private bool done;

        /// <summary>
        /// The failure of the posted work; once set, the message loop stops and throws it.
        /// </summary>
        public Exception InnerException { get; set; }

        /// <summary>
        /// Queues the callback for the message loop; may be called from any thread.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            lock (items)
            {
                items.Enqueue(Tuple.Create(d, state));
            }

            workItemsWaiting.Set();
        }

        /// <summary>
        /// Queues the end of the loop, so work posted before it still runs.
        /// </summary>
        public void EndMessageLoop() => Post(_ => done = true, null);

        /// <summary>
        /// Runs queued work on the calling thread until the loop is ended.
        /// </summary>
        /// <exception cref="AggregateException">The posted work failed; the failure is the inner
        /// exception.</exception>
        public void BeginMessageLoop()
        {
            while (!done)
            {
                Tuple<SendOrPostCallback, object> task = null;
                lock (items)
                {
                    if (items.Count > 0)
                    {
                        task = items.Dequeue();
                    }
                }

                if (task == null)
                {
                    workItemsWaiting.WaitOne();
                    continue;
                }

                task.Item1(task.Item2);
                if (InnerException != null)
                {
                    throw new AggregateException(InnerException);
                }
            }
        }
    }
}
