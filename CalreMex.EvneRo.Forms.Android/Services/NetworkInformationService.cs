using System;
using Android.Content;
using Android.Net;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using Application = Android.App.Application;

namespace CalreMex.EvneRo.Forms.Android.Services
{
    /// <summary>
    /// Provides network information.
    /// </summary>
    /// <seealso cref="INetworkInformationService" />
    public class NetworkInformationService : INetworkInformationService
    {
        private readonly ConnectivityManager connectivityManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkInformationService"/> class.
        /// </summary>
        public NetworkInformationService()
        {
            this.connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
            this.connectivityManager.RegisterDefaultNetworkCallback(new DefaultNetworkCallback(this));
        }

        /// <summary>
        /// Occurs when the device goes online or offline.
        /// </summary>
        public event EventHandler<NetworkInformationServiceConnectionChangedEventArgs> ConnectionChanged;

        /// <summary>
        /// Gets a value indicating whether the device is online.
        /// </summary>
        public bool IsOnline => this.connectivityManager.ActiveNetworkInfo?.IsConnected ?? false;

        private void RaiseConnectionChanged(bool isOnline)
        {
            this.ConnectionChanged?.Invoke(this, new NetworkInformationServiceConnectionChangedEventArgs(isOnline));
        }

        private class DefaultNetworkCallback : ConnectivityManager.NetworkCallback
        {
            private readonly NetworkInformationService owner;

            public DefaultNetworkCallback(NetworkInformationService owner)
            {
                this.owner = owner;
            }

            public override void OnAvailable(Network network)
            {
                this.owner.RaiseConnectionChanged(true);
            }

            public override void OnLost(Network network)
            {
                this.owner.RaiseConnectionChanged(false);
            }
        }
    }
}
