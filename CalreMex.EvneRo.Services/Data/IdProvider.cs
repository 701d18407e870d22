/*
 * Hands out thread-safe, increasing int ids, the first being 1.
 */
using System.Threading;

namespace CalreMex.EvneRo.Services.Data
{
    internal class IdProvider
    {
        #region Private Fields

        private int id;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// After int.MaxValue, the increment wraps to int.MinValue.
        /// </summary>
        public int NextId => Interlocked.Increment(ref id);

        #endregion Public Properties
    }
}
