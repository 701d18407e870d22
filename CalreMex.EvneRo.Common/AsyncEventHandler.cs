/*
 * Event handler delegates that return a Task, so whoever raises the event can await its
 * subscribers.
 */
using System;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common
{
    public delegate Task AsyncEventHandler(object sender, EventArgs e);

    public delegate Task AsyncEventHandler<in TEventArgs>(
        object sender,
        TEventArgs e) where TEventArgs : EventArgs;
}
