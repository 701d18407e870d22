using System;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services.Application
{
    /// <summary>
    /// Relays the app's sleep and resume (App.OnSleep / OnResume call the Register methods) to the
    /// services and view models that subscribe.
    /// </summary>
    public class AppLifetimeService : IAppLifetimeService
    {
        private readonly ILoggingService loggingService;

        public AppLifetimeService(ILoggingService loggingService)
        {
            this.loggingService = loggingService;
        }

        public event EventHandler ApplicationResuming;

        public event EventHandler ApplicationSuspending;

        /// <summary>
        /// The app is active from the start until it is suspended.
        /// </summary>
        public bool IsApplicationActive { get; private set; } = true;

        public void RegisterApplicationResuming()
        {
            IsApplicationActive = true;
            loggingService.LogInformation("ALS: Application resuming");
            ApplicationResuming?.Invoke(this, EventArgs.Empty);
        }

        public void RegisterApplicationSuspending()
        {
            IsApplicationActive = false;
            loggingService.LogInformation("ALS: Application suspending");
            ApplicationSuspending?.Invoke(this, EventArgs.Empty);
        }
    }
}
