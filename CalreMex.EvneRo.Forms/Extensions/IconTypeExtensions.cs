/*
 * Builds the platform-specific image path for an icon from its enum member name, following each
 * platform's resource layout.
 */
using CalreMex.EvneRo.Common.Entities;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Extensions
{
    internal static class IconTypeExtensions
    {
        internal static string GetIconUrl(this IconType iconType)
        {
            // None yields null, as does any platform not matched below.
            if (iconType == IconType.None)
            {
                return null;
            }

            // For a member named Sample, iOS gets Images/IconSample.png and Android gets
            // IconSample.png.
            var iconName = iconType.ToString();
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return $"Images/Icon{iconName}.png";
                case Device.Android:
                    return $"Icon{iconName}.png";
                case Device.UWP:
                    return $"Resources/Images/Icon{iconName}.wxga.png";
            }

            return null;
        }
    }
}
