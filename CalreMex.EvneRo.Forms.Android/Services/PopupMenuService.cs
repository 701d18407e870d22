using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Forms.Android.Views;

namespace CalreMex.EvneRo.Forms.Android.Services
{
    /// <summary>
    /// Provides a popup menu service.
    /// </summary>
    /// <seealso cref="IPopupMenuService" />
    public class PopupMenuService : IPopupMenuService
    {
        private readonly IDispatcherService dispatcherService;
        private readonly Context context;

        /// <summary>
        /// Initializes a new instance of the <see cref="PopupMenuService"/> class.
        /// </summary>
        public PopupMenuService()
        {
            this.dispatcherService = new DispatcherService();
            // The context is captured once. A null context leads to the immediate None result
            // below.
            this.context = MainActivity.ActivityContext;
        }

        /// <summary>
        /// Displays a popup menu containing menu items.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <param name="menuItems">The menu items.</param>
        /// <returns>
        /// The <see cref="PopupMenuAction"/> that was selected by the user.
        /// </returns>
        public Task<PopupMenuAction> DisplayPopupMenuAsync(string caption, IList<PopupMenuItem> menuItems)
        {
            if (this.context == null)
            {
                return Task.FromResult(PopupMenuAction.None);
            }
            
            var tcs = new TaskCompletionSource<PopupMenuAction>();

            this.dispatcherService.InvokeOnMainThread(() =>
            {
                // The dialog completes the task source itself when an item is chosen.
                new PopupMenuDialog(this.context, caption, menuItems, tcs).Show();
            });

            return tcs.Task;
        }
    }
}
