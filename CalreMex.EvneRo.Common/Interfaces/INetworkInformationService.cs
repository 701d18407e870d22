/*
 * Reports whether the device is online and raises ConnectionChanged when connectivity changes.
 */
using System;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface INetworkInformationService
    {
        event EventHandler<NetworkInformationServiceConnectionChangedEventArgs> ConnectionChanged;

        bool IsOnline { get; }
    }
}
