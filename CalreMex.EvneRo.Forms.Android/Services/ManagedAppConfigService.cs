/*
 * Builds the managed configuration from the Android app restrictions set by device management and
 * keeps it current. The constructor reads the restrictions once and registers a receiver for the
 * restrictions-changed broadcast. Each broadcast re-reads them through the same method, replaces
 * Configuration with a new object and raises ConfigChanged with it, so subscribers and later
 * readers see the same snapshot.
 */
using System;
using Android.Content;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Services.Settings;
using Application = Android.App.Application;

namespace CalreMex.EvneRo.Forms.Android.Services
{
    /// <summary>
    /// Provides the managed app configuration: the app restrictions set by the device management (MDM).
    /// </summary>
    /// <seealso cref="IManagedAppConfigService" />
    public class ManagedAppConfigService : IManagedAppConfigService
    {
        private readonly RestrictionsManager restrictionsManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagedAppConfigService"/> class.
        /// </summary>
        public ManagedAppConfigService()
        {
            // The manager has to be set first, because ReadConfiguration on the next line reads
            // from it.
            this.restrictionsManager = (RestrictionsManager)Application.Context.GetSystemService(Context.RestrictionsService);
            // Read before the receiver is registered, so Configuration is already set when a
            // change arrives.
            this.Configuration = this.ReadConfiguration();

            // Android broadcasts a change of the restrictions made while the app runs.
            Application.Context.RegisterReceiver(new RestrictionsChangedReceiver(this), new IntentFilter(Intent.ActionApplicationRestrictionsChanged));
        }

        /// <summary>
        /// Occurs when the configuration changes.
        /// </summary>
        public event EventHandler<ManagedAppConfigServiceConfigChangedEventArgs> ConfigChanged;

        /// <summary>
        /// Gets the current configuration.
        /// </summary>
        public IManagedAppConfig Configuration { get; private set; }

        private IManagedAppConfig ReadConfiguration()
        {
            var restrictions = this.restrictionsManager.ApplicationRestrictions;

            // A key that device management did not set reads as false or null, the Bundle
            // defaults, so an unmanaged device gets IsMdmEnabled false and no server URL.
            return new ManagedAppConfig
            {
                IsMdmEnabled = restrictions.GetBoolean(ManagedAppConfig.IsMdmEnabledKey),
                ServerUrl = restrictions.GetString(ManagedAppConfig.ServerUrlKey),
                EnableMdmServerUrlEditing = restrictions.GetBoolean(ManagedAppConfig.EnableMdmServerUrlEditingKey),
                Username = restrictions.GetString(ManagedAppConfig.UsernameKey),
                EnableMdmUsernameEditing = restrictions.GetBoolean(ManagedAppConfig.EnableMdmUsernameEditingKey),
                DisableDownloadingAttachments = restrictions.GetBoolean(ManagedAppConfig.DisableDownloadingAttachmentsKey),
                DisableStoringAttachments = restrictions.GetBoolean(ManagedAppConfig.DisableStoringAttachmentsKey)
            };
        }

        private void OnRestrictionsChanged()
        {
            // The whole configuration is rebuilt rather than patched, so settings that device
            // management removes fall back to their defaults.
            this.Configuration = this.ReadConfiguration();
            this.ConfigChanged?.Invoke(this, new ManagedAppConfigServiceConfigChangedEventArgs(this.Configuration));
        }

        /// <summary>
        /// Holds its owner so the Android broadcast reaches the service's private handler.
        /// </summary>
        private class RestrictionsChangedReceiver : BroadcastReceiver
        {
            private readonly ManagedAppConfigService owner;

            public RestrictionsChangedReceiver(ManagedAppConfigService owner)
            {
                this.owner = owner;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                this.owner.OnRestrictionsChanged();
            }
        }
    }
}
