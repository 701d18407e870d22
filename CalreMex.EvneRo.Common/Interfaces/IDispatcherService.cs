/*
 * Lets shared code hand an action to the main thread to run.
 */
using System;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IDispatcherService
    {
        void InvokeOnMainThread(Action action);
    }
}
