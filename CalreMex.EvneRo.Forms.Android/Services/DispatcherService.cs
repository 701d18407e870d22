using System;
using CalreMex.EvneRo.Common.Interfaces;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Android.Services
{
    /// <summary>
    /// Provides a dispatcher service.
    /// </summary>
    /// <seealso cref="IDispatcherService" />
    public class DispatcherService : IDispatcherService
    {
        /// <summary>
        /// Invokes the action on the main (UI) thread.
        /// </summary>
        /// <param name="action">The action.</param>
        public void InvokeOnMainThread(Action action)
        {
            Device.BeginInvokeOnMainThread(action);
        }
    }
}
