using System;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to information regarding the navigaion service's ViewRemoved event.
    /// </summary>
    public class NavigationServiceViewRemovedEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiates the <see cref="NavigationServiceViewRemovedEventArgs"/>.
        /// </summary>
        /// <param name="viewDescriptor">Describes the view that has been removed.</param>
        public NavigationServiceViewRemovedEventArgs(IViewDescriptor viewDescriptor)
        {
            // The descriptor reference is stored without a null check, so handlers receive
            // whatever the raising service passed, null included.
            ViewDescriptor = viewDescriptor;
        }

        /// <summary>
        /// Describes the view that was removed.
        /// </summary>
        public IViewDescriptor ViewDescriptor { get; }
    }
}
