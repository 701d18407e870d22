using System;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Contains arguments for the ActivityRegistered event
    /// </summary>
    public class UserActivityServiceActivityRegisteredEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:CalreMex.EvneRo.Common.UserActivityServiceActivityRegisteredEventArgs" /> class.
        /// </summary>
        public UserActivityServiceActivityRegisteredEventArgs()
            : base()
        {
        }
    }
}
