using System;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// What the device can do beyond showing the app.
    /// </summary>
    [Flags]
    public enum DeviceCapabilities
    {
        None = 0,
        CanMakeCalls = 1
    }
}
