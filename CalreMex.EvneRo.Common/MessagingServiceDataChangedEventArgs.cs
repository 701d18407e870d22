using System;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to any information about a data change in the Messaging service.
    /// </summary>
    public class MessagingServiceDataChangedEventArgs : EventArgs
    {
    }
}
