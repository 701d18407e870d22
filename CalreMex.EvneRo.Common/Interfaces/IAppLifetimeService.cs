/*
 * Reports whether the app is active and exposes resuming and suspending events, with a separate
 * Register method for each.
 */
using System;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IAppLifetimeService
    {
        bool IsApplicationActive { get; }

        event EventHandler ApplicationResuming;
        event EventHandler ApplicationSuspending;
        void RegisterApplicationResuming();
        void RegisterApplicationSuspending();
    }
}
