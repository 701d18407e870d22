/*
 * When the network reports it is online and the user is authenticated, waits five seconds and then
 * runs a new-data check and a message-box fetch side by side, logging any failure instead of
 * letting it escape. The constructor subscribes to the network service's ConnectionChanged event
 * and Dispose removes that subscription. The isDisposed flag makes every Dispose call after the
 * first do nothing.
 */
#region using Directives

using System;
using System.Threading.Tasks;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;

#endregion

namespace CalreMex.EvneRo.Services.Data
{
    public class DataCheckingService : IDataCheckingService, IDisposable
    {
        #region Fields

        /// <summary>
        /// Passed to TimeSpan.FromSeconds, so 5 means a five-second wait between coming online and
        /// starting the checks.
        /// </summary>
        private const double ConnectionChangedSyncDelay = 5; //in seconds

        private readonly INetworkInformationService networkInformationService;
        private readonly IAuthenticationService authenticationService;
        private readonly IDataService dataService;
        private readonly IMessagingService messagingService;
        private readonly ILoggingService loggingService;
        private bool isDisposed;

        #endregion


        #region Constructors

        public DataCheckingService(INetworkInformationService networkInformationService,
                                    IAuthenticationService authenticationService,
                                   IDataService dataService,
                                   IMessagingService messagingService,
                                   ILoggingService loggingService)
        {
            this.networkInformationService = networkInformationService;
            // The network service keeps a reference to this instance through this handler until
            // Dispose unsubscribes it.
            this.networkInformationService.ConnectionChanged += OnNetworkInformationServiceConnectionChanged;
            this.authenticationService = authenticationService;
            this.dataService = dataService;
            this.messagingService = messagingService;
            this.loggingService = loggingService;
        }

        #endregion


        #region Methods

        public void Dispose() => Dispose(true);

        /// <summary>
        /// async void because it is an event handler; an exception thrown by either call is not
        /// observed by the caller, so it is caught and logged here.
        /// </summary>
        private async void OnNetworkInformationServiceConnectionChanged(object sender, NetworkInformationServiceConnectionChangedEventArgs e)
        {
            // Null event args count as offline, so the handler returns without syncing.
            bool isOnline = e?.IsOnline ?? false;
            if (!isOnline)
            {
                return;
            }

            if (!authenticationService.IsAuthenticated)
            {
                return;
            }

            // The delay runs outside the try block; with ConfigureAwait(false) the rest of the
            // handler may continue on a thread-pool thread instead of the thread that raised the
            // event.
            await Task.Delay(TimeSpan.FromSeconds(ConnectionChangedSyncDelay)).ConfigureAwait(false);
            try
            {
                Task[] tasks = {
                    dataService.CheckNewDataAsync(),
                    messagingService.GetMessageBoxAsync(true)
                };

                // Both calls start before this line, so they run together; if either faults, the
                // await rethrows an exception that the catch below logs.
                await Task.WhenAll(tasks).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                loggingService.LogError($"DCS: Failed checking new data and messages. Error: {exception}");
            }
        }

        private void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
                // Only the disposing path unsubscribes; with disposing false the method only sets
                // the flag.
                networkInformationService.ConnectionChanged -= OnNetworkInformationServiceConnectionChanged;
            }

            isDisposed = true;
        }

        #endregion
    }
}
