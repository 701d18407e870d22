using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Common.Extensions
{
    /// <summary>
    /// Provides extension methods for <see cref="IDeviceInformationService"/> and
    /// <see cref="DeviceCapabilities"/>.
    /// </summary>
    public static class DeviceInformationServiceExtensions
    {
        /// <summary>
        /// Gets what the device can do from its platform: phones can make calls. <c>null</c> when the
        /// platform is unknown.
        /// </summary>
        public static DeviceCapabilities? GetDeviceCapabilities(this IDeviceInformationService deviceInformationService)
        {
            switch (deviceInformationService?.PlatformType)
            {
                case PlatformType.Android:
                case PlatformType.Ios:
                    return DeviceCapabilities.CanMakeCalls;
                case PlatformType.Uwp:
                    return DeviceCapabilities.None;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Tells whether all bits of <paramref name="flag"/> are set, without the boxing of Enum.HasFlag.
        /// </summary>
        public static bool HasFlagFast(this DeviceCapabilities value, DeviceCapabilities flag) => (value & flag) == flag;
    }
}
