using System;
using System.Threading.Tasks;
using Android.App;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Common.Logging;
using CalreMex.EvneRo.Localization;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace CalreMex.EvneRo.Forms.Android.Services
{
    /// <summary>
    /// Provides a popup alert service.
    /// </summary>
    /// <seealso cref="IPopupAlertService" />
    public class PopupAlertService : IPopupAlertService
    {
        private readonly IDispatcherService dispatcherService;

        /// <summary>
        /// Initializes a new instance of the <see cref="PopupAlertService"/> class.
        /// </summary>
        public PopupAlertService()
        {
            // Each popup service creates its own dispatcher instead of resolving the shared
            // registration.
            this.dispatcherService = new DispatcherService();
        }

        /// <summary>
        /// Displays a popup alert containing a message and an &quot;Ok&quot; button.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <returns>
        /// A task that completes when the popup is dismissed.
        /// </returns>
        public Task DisplayOkPopupAlertAsync(string caption, string message)
        {
            var currentActivity = MainActivity.ActivityContext;

            // Without a running activity there is nothing to attach a dialog to, so the returned
            // task completes at once.
            if (currentActivity == null || !MainActivity.IsRunning)
            {
                return Task.FromResult(result: (object)null);
            }

            var tcs = new TaskCompletionSource<object>();
            var alert = new AlertDialog.Builder(currentActivity);

            alert.SetTitle(caption);
            alert.SetMessage(message);
            alert.SetCancelable(true);

            // Dismissal is the single completion path. Back, outside taps and the Ok button all
            // finish the task, and TrySetResult tolerates any repeated call.
            alert.SetOnDismissListener(new ActionDismissListener(() => tcs.TrySetResult(null)));
            alert.SetPositiveButton(LocalizedResources.View_OkButton, (sender, args) =>
            {
                var dialog = sender as AlertDialog;

                // Cancel also dismisses the dialog, which triggers the dismiss listener that
                // completes the task.
                dialog?.Cancel();
            });

            this.dispatcherService.InvokeOnMainThread(() =>
            {
                try
                {
                    alert.Create().Show();
                }
                catch (Exception e)
                {
                    Logger.Current.LogError($"PAS: Unable to create alert dialog. Error message: {e.Message}");

                    // No dismiss event follows a dialog that was never shown, so the task completes here.
                    tcs.TrySetResult(null);
                }
            });

            return tcs.Task;
        }

        /// <summary>
        /// Displays a popup alert containing a message and a &quot;Ok&quot; and a &quot;Cancel&quot; button.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="message">The message.</param>
        /// <returns>
        ///   <see langword="true" /> if the &quot;Ok&quot; button is selected; otherwise <see langword="false" />.
        /// </returns>
        public Task<bool> DisplayOkCancelPopupAlertAsync(string caption, string message)
        {
            var currentActivity = MainActivity.ActivityContext;

            if (currentActivity == null || !MainActivity.IsRunning)
            {
                return Task.FromResult(false);
            }

            var tcs = new TaskCompletionSource<bool>();
            var alert = new AlertDialog.Builder(currentActivity);

            alert.SetTitle(caption);
            alert.SetMessage(message);
            alert.SetCancelable(true);

            // Any dismissal not preceded by Ok resolves to false, including Cancel, the back
            // button and outside taps.
            alert.SetOnDismissListener(new ActionDismissListener(() => tcs.TrySetResult(false)));
            alert.SetPositiveButton(LocalizedResources.View_OkButton, (sender, args) =>
            {
                var dialog = sender as AlertDialog;

                // True is set before Cancel, whose dismiss listener would otherwise set false
                // first. TrySetResult keeps whichever result comes first.
                tcs.TrySetResult(true);

                dialog?.Cancel();
            });
            alert.SetNegativeButton(LocalizedResources.View_CancelButton, (sender, args) =>
            {
                var dialog = sender as AlertDialog;

                dialog?.Cancel();
            });

            this.dispatcherService.InvokeOnMainThread(() =>
            {
                alert.Create().Show();
            });

            return tcs.Task;
        }
    }
}
