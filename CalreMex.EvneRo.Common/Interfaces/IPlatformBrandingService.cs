/*
 * Applies a branding color, given as a string, to the platform UI.
 */
namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IPlatformBrandingService
    {
        void ApplyBrandingColor(string color);
    }
}
