/*
 * Tells whether the current screen can support a side menu.
 */
namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IScreenOrientationService
    {
        bool CanSupportSideMenu { get; }
    }
}
