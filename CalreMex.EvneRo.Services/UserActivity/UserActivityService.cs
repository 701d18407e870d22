/*
 * Broadcasts a user-activity signal. Each RegisterActivity call raises ActivityRegistered with a
 * new event-args instance and then writes an information log entry; the class keeps no other
 * state.
 */
using System;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services.UserActivity
{
    /// <inheritdoc />
    public class UserActivityService : IUserActivityService
    {
        private readonly ILoggingService loggingService;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserActivityService"/> class.
        /// </summary>
        /// <param name="loggingService">The logging service.</param>
        public UserActivityService(ILoggingService loggingService)
        {
            this.loggingService = loggingService;
        }

        #region Implementation of IUserActivityService

        /// <inheritdoc />
        public event EventHandler<UserActivityServiceActivityRegisteredEventArgs> ActivityRegistered;

        /// <inheritdoc />
        public void RegisterActivity()
        {
            // The null-conditional invoke skips raising when nothing is subscribed. Handlers run
            // synchronously before the log line, so a handler that throws stops the log entry from
            // being written.
            this.ActivityRegistered?.Invoke(this, new UserActivityServiceActivityRegisteredEventArgs());
            this.loggingService.LogInformation("UAS: User activity registered");
        }

        #endregion
    }
}
