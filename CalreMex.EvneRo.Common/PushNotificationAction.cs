/*
 * Action requested by a push notification; Unknown is the default.
 */
namespace CalreMex.EvneRo.Common
{
    public enum PushNotificationAction
    {
        Unknown,
        SignIn        
    }
}
