using System;
using Android.Content;

namespace CalreMex.EvneRo.Forms.Android.Services
{
    /// <summary>
    /// A dialog dismiss listener that runs an action.
    /// </summary>
    public class ActionDismissListener : Java.Lang.Object, IDialogInterfaceOnDismissListener
    {
        private readonly Action action;

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionDismissListener"/> class.
        /// </summary>
        /// <param name="action">The action run when the dialog is dismissed.</param>
        public ActionDismissListener(Action action)
        {
            this.action = action;
        }

        /// <summary>
        /// Called when the dialog is dismissed.
        /// </summary>
        /// <param name="dialog">The dialog.</param>
        public void OnDismiss(IDialogInterface dialog)
        {
            this.action?.Invoke();
        }
    }
}
