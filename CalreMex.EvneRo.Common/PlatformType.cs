/*
 * Target platforms; Unknown is the default value 0.
 */
namespace CalreMex.EvneRo.Common
{
    public enum PlatformType
    {
        Unknown,
        Android,
        Ios,
        Uwp
    }
}
