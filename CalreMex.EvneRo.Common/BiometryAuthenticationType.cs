/*
 * Biometric methods available: none, Touch ID or Face ID.
 */
namespace CalreMex.EvneRo.Common
{
    public enum BiometryAuthenticationType
    {
        None,
        TouchId,
        FaceId
    }
}
