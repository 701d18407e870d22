/*
 * Records user activity and raises ActivityRegistered so listeners can observe it.
 */
using System;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IUserActivityService
    {
        event EventHandler<UserActivityServiceActivityRegisteredEventArgs> ActivityRegistered;

        void RegisterActivity();
    }
}
