/*
 * Screen orientation, portrait or landscape; Portrait is the default value.
 */
namespace CalreMex.EvneRo.Common
{
    public enum ScreenOrientation
    {
        Portrait,
        Landscape
    }
}
