/*
 * Produces a one-line version label for display that combines the app version, a build-kind marker
 * and the API version in use, and keeps that label current. The constructor subscribes to the
 * settings service's reset event and to property changes on the current settings object. When a
 * relevant setting changes, or the whole settings object is replaced, a change notification for
 * Version is sent through the dispatcher on the main thread. Dispose removes both subscriptions,
 * and only the first call does anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Localization;

namespace CalreMex.EvneRo.ViewModels
{
    public class VersionViewModel : ObservableObject, IDisposable
    {
        private const string AppCenterIndicator = "(AppCenter)";
        private const string DebugIndicator = "(Debug)";
        private const string ApiVersionTemplate = "API V{0}";

        private readonly ISettingsService settingsService;
        private readonly IDeviceInformationService deviceInformationService;
        private readonly IDispatcherService dispatcherService;
        private bool isDisposed;

        public VersionViewModel(ISettingsService settingsService, IDeviceInformationService deviceInformationService, IDispatcherService dispatcherService)
        {
            this.settingsService = settingsService;
            this.settingsService.AppSettingsReset += OnSettingsServiceAppSettingsReset;
            this.settingsService.AppSettings.PropertyChanged += OnAppSettingsPropertyChanged;

            this.deviceInformationService = deviceInformationService;

            this.dispatcherService = dispatcherService;
        }

        public string Version
        {
            get
            {
                var version = new List<string> { LocalizedResources.AboutView_VersionLabel, deviceInformationService.CodeBaseVersion };

                // Debug builds get the debug marker; other builds get the second marker only when
                // they are not app-store builds, and store builds get no marker.
                if (deviceInformationService.IsDebugBuild)
                {
                    version.Add(DebugIndicator);
                }
                else if (!deviceInformationService.IsAppStoreBuild)
                {
                    version.Add(AppCenterIndicator);
                }

                // The API part is added only when BaseUrl is non-blank: for a debug build with
                // UseJsonApi on, the parts are the version label, the code base version, (Debug)
                // and API V2.
                if (!string.IsNullOrWhiteSpace(settingsService.AppSettings.BaseUrl))
                {
                    var apiVersion = settingsService.AppSettings.UseJsonApi ? 2 : 1;
                    version.Add(string.Format(ApiVersionTemplate, apiVersion));
                }

                return version.JoinNonEmpty(" ");
            }
        }

        public void Dispose() => Dispose(true);

        private void OnSettingsServiceAppSettingsReset(object sender, SettingsServiceAppSettingsResetEventArgs e)
        {
            if (e?.OldValue == null || e.NewValue == null)
            {
                return;
            }

            // The handler moves from the replaced settings object to its successor so that later
            // property changes on the new object still refresh Version; a reset with a null old or
            // new value is ignored entirely, with no move and no notification.
            e.OldValue.PropertyChanged -= OnAppSettingsPropertyChanged;
            e.NewValue.PropertyChanged += OnAppSettingsPropertyChanged;
            dispatcherService.InvokeOnMainThread(RaiseVersionChanged);
        }

        private void OnAppSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the settings that Version reads trigger a refresh of it; other properties are
            // ignored.
            if (e.PropertyName != nameof(settingsService.AppSettings.BaseUrl) && e.PropertyName != nameof(settingsService.AppSettings.UseJsonApi))
            {
                return;
            }

            dispatcherService.InvokeOnMainThread(RaiseVersionChanged);
        }

        private void RaiseVersionChanged() => RaisePropertyChanged(nameof(Version));

        private void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
                settingsService.AppSettingsReset -= OnSettingsServiceAppSettingsReset;
                settingsService.AppSettings.PropertyChanged -= OnAppSettingsPropertyChanged;
            }

            isDisposed = true;
        }
    }
}
