using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using CalreMex.EvneRo.Common;
using CalreMex.EvneRo.Forms.Android.Services;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace CalreMex.EvneRo.Forms.Android.Views
{
    /// <summary>
    /// A dialog listing popup menu items; it completes the task with the action of the chosen item.
    /// </summary>
    public class PopupMenuDialog
    {
        private readonly AlertDialog dialog;

        /// <summary>
        /// Initializes a new instance of the <see cref="PopupMenuDialog"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="menuItems">The menu items.</param>
        /// <param name="taskCompletionSource">The task completion source that receives the chosen action.</param>
        public PopupMenuDialog(Context context, string caption, IList<PopupMenuItem> menuItems, TaskCompletionSource<PopupMenuAction> taskCompletionSource)
        {
            var builder = new AlertDialog.Builder(context);

            builder.SetTitle(caption);
            builder.SetCancelable(true);
            builder.SetItems(menuItems.Select(item => item.Label).ToArray(), (sender, args) => taskCompletionSource.TrySetResult(menuItems[args.Which].Action));

            // Back or a tap outside closes the menu with nothing chosen. After a choice the dismissal
            // follows the item's handler, and TrySetResult keeps the chosen action.
            builder.SetOnDismissListener(new ActionDismissListener(() => taskCompletionSource.TrySetResult(PopupMenuAction.None)));

            this.dialog = builder.Create();
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        public void Show()
        {
            this.dialog.Show();
        }
    }
}
