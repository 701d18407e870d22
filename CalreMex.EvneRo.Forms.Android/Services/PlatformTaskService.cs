using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Net;
using Android.Telephony;
using Android.Webkit;
using AndroidX.Core.Content;
using CalreMex.EvneRo.Common.Extensions;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Common.Logging;
using CalreMex.EvneRo.Localization;
using Java.IO;
using Application = Android.App.Application;
using File = Java.IO.File;
using Uri = Android.Net.Uri;

namespace CalreMex.EvneRo.Forms.Android.Services
{
    /// <summary>
    /// Provides platform task services.
    /// </summary>
    /// <seealso cref="IPlatformTaskService" />
    public class PlatformTaskService : IPlatformTaskService
    {
        private const string TelephoneProtocol = "tel";
        private const string SmsProtocol = "smsto";
        private const string MailProtocol = "mailto";
        private const string PackageProtocol = "package";
        private const string UriAuthority = "CalreMex.EvneRo.FileProvider";

        private readonly Context context;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformTaskService"/> class.
        /// </summary>
        public PlatformTaskService()
        {
            // The service is a container singleton, so it keeps the application context for the
            // system services, not an activity that may be finished or recreated.
            this.context = Application.Context;
        }

        /// <summary>
        /// Opens a web browser and navigates to the specified url.
        /// </summary>
        /// <param name="url">The url.</param>
        /// <returns><see langword="true"/> if the web browser is opened successfully; otherwise <see langword="false"/>.</returns>
        public async Task<bool> OpenWebBrowserAsync(string url)
        {
            // A null url throws here, before the try in LaunchUrlAsync is reached, so the caller
            // sees the exception instead of a false result.
            return await this.LaunchUrlAsync(url.ToWellFormedUrl());
        }

        /// <summary>
        /// Dials the specified phone number.
        /// </summary>
        /// <param name="phoneNumber">The phone number.</param>
        /// <param name="callerName">The caller name.</param>
        /// <returns>
        ///   <see langword="true" /> if the dialler is opened successfully; otherwise <see langword="false" />.
        /// </returns>
        public async Task<bool> DialNumberAsync(string phoneNumber, string callerName)
        {
            // The dialler is offered only on devices with a phone radio. Devices without one, such
            // as Wi-Fi-only tablets, report PhoneType.None and get false without an intent being
            // launched.
            var telephony = (TelephonyManager)this.context.GetSystemService(Context.TelephonyService);

            if (telephony.PhoneType == PhoneType.None)
            {
                return false;
            }

            // ACTION_DIAL only pre-fills the dialler, so no call permission is needed.
            return await this.LaunchActionAsync(Intent.ActionDial, TelephoneProtocol, phoneNumber);
        }

        /// <summary>
        /// Sends an SMS to the specified phone number.
        /// </summary>
        /// <param name="phoneNumber">The phone number.</param>
        /// <returns>
        ///   <see langword="true" /> if a new SMS is opened successfully; otherwise <see langword="false" />.
        /// </returns>
        public async Task<bool> ComposeSmsAsync(string phoneNumber)
        {
            return await this.LaunchActionAsync(Intent.ActionSendto, SmsProtocol, phoneNumber);
        }

        /// <summary>
        /// Sends an email to the specified email address.
        /// </summary>
        /// <param name="emailAddress">The email address.</param>
        /// <returns>
        ///   <see langword="true" /> if a new email is opened successfully; otherwise <see langword="false" />.
        /// </returns>
        public async Task<bool> ComposeEmailAsync(string emailAddress)
        {
            return await this.LaunchActionAsync(Intent.ActionSendto, MailProtocol, emailAddress);
        }

        /// <summary>
        /// Copies the value to the clipboard.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        ///   <see langword="true" /> if the value is copied successfully; otherwise <see langword="false" />.
        /// </returns>
        public Task<bool> CopyToClipboardAsync(string value)
        {
            try
            {
                var clipboardManager = (ClipboardManager)this.context.GetSystemService(Context.ClipboardService);
                // The app name serves as the clip label shown by the system. The value itself is
                // also written to the log on failure.
                clipboardManager.PrimaryClip = ClipData.NewPlainText(LocalizedResources.View_AppName, value);

                return Task.FromResult(true);
            }
            catch (Exception e)
            {
                Logger.Current.LogError($"PTS: Unable to copy the value: {value} to the clipboard. Error message: {e.Message}");

                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// Opens the specified file. The native application associated with the specified file type will be opened.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="fileName">The file name.</param>
        /// <param name="mimeType">The MIME type.</param>
        /// <returns>
        ///   <see langword="true" /> if the file is opened successfully; otherwise <see langword="false" />.
        /// </returns>
        public Task<bool> OpenFileAsync(string filePath, string fileName, string mimeType)
        {
            try
            {
                // The existence check gives a specific log message for a missing file. Without it,
                // FileProvider would throw and the generic message below would be logged instead.
                var file = new File(filePath);

                if (!file.Exists())
                {
                    Logger.Current.LogError($"PTS: Unable to open file: {fileName}. The file does not exist");

                    return Task.FromResult(false);
                }

                // The authority must match the provider declared in the manifest, or GetUriForFile
                // throws and the method returns false.
                var uri = FileProvider.GetUriForFile(Application.Context, UriAuthority, file);
                var intent = new Intent(Intent.ActionView);

                intent.SetDataAndType(uri, mimeType);
                // NewTask is required because the activity is started from the application
                // context, not from an activity.
                intent.AddFlags(ActivityFlags.NewTask);
                // This grants the receiving app temporary read access to the content URI. Without
                // it, the viewer cannot open the file.
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);

                Application.Context.StartActivity(intent);

                return Task.FromResult(true);
            }
            catch (Exception e)
            {
                Logger.Current.LogError($"PTS: Unable to open file: {fileName}. Error message: {e.Message}");

                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// Clears the browser cookies.
        /// </summary>
        public async Task ClearBrowserDataAsync()
        {
            // The short delay together with ConfigureAwait(false) moves the cookie removal off the
            // caller's synchronous path before it runs.
            await Task.Delay(TimeSpan.FromMilliseconds(100d)).ConfigureAwait(false);
            // A null callback means completion is not observed. The cookies may still be removed
            // after this task finishes.
            CookieManager.Instance.RemoveAllCookies(null);
        }

        /// <summary>
        /// Opens the application system settings.
        /// </summary>
        public async Task OpenAppSystemSettingsAsync()
        {
            // This builds a "package:<name>" URI, which the settings action needs to open this
            // app's details page.
            await this.LaunchActionAsync(global::Android.Provider.Settings.ActionApplicationDetailsSettings, PackageProtocol, global::Android.App.Application.Context.PackageName);
        }

        private async Task<bool> LaunchUrlAsync(string url)
        {
            try
            {
                return await this.LaunchUriAsync(Intent.ActionView, Uri.Parse(url));
            }
            catch (Exception e)
            {
                Logger.Current.LogError($"PTS: Unable to launch URL: {url}. Error message: {e.Message}");

                return false;
            }
        }

        private async Task<bool> LaunchActionAsync(string action, string protocol, string data)
        {
            try
            {
                // Uri.FromParts encodes the data as the scheme-specific part, so numbers or
                // addresses with special characters are not parsed as URI syntax.
                return await this.LaunchUriAsync(action, Uri.FromParts(protocol, data, null));
            }
            catch (Exception e)
            {
                Logger.Current.LogError($"PTS: Unable to launch protocol: {protocol} with action {action} and data {data}. Error message: {e.Message}");

                return false;
            }
        }

        private Task<bool> LaunchUriAsync(string action, Uri uri)
        {
            if (uri == null)
            {
                return Task.FromResult(false);
            }

            try
            {
                var intent = new Intent(action, uri);

                // NewTask is needed because the launch goes through the application context. A
                // start failure, such as no handling app, is caught below and turns into false.
                intent.AddFlags(ActivityFlags.NewTask);

                global::Android.App.Application.Context.StartActivity(intent);

                return Task.FromResult(true);
            }
            catch (Exception e)
            {
                Logger.Current.LogError($"PTS: Unable to launch protocol: {uri}. Error message: {e.Message}");

                return Task.FromResult(false);
            }
        }
    }
}
