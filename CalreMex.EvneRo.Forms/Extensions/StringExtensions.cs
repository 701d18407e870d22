/*
 * Maps a Xamarin.Forms runtime platform name to the app's own platform enum.
 */
using CalreMex.EvneRo.Common;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Extensions
{
    public static class StringExtensions
    {
        public static PlatformType ToPlatformType(this string runtimePlatform)
        {
            // Matching uses the Device constants, so any other string, including null, gives
            // Unknown.
            switch (runtimePlatform)
            {
                case Device.Android:
                    return PlatformType.Android;
                case Device.iOS:
                    return PlatformType.Ios;
                case Device.UWP:
                    return PlatformType.Uwp;
                default:
                    return PlatformType.Unknown;
            }
        }
    }
}
