/*
 * Branding contract with a single Initialize call.
 */
namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IBrandingService
    {
        void Initialize();
    }
}
