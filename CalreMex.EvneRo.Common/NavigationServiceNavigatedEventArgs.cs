using System;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to information regarding the navigaion service's Navigated event.
    /// </summary>
    public class NavigationServiceNavigatedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiates the <see cref="NavigationServiceNavigatedEventArgs"/>.
        /// </summary>
        /// <param name="viewDescriptor">Describes the view that has been navigated to.</param>
        public NavigationServiceNavigatedEventArgs(IViewDescriptor viewDescriptor)
        {
            // The descriptor reference is stored without a null check, so handlers receive
            // whatever the raising service passed, null included.
            ViewDescriptor = viewDescriptor;
        }

        /// <summary>
        /// Describes the view that was navigated to.
        /// </summary>
        public IViewDescriptor ViewDescriptor { get; }
    }
}
