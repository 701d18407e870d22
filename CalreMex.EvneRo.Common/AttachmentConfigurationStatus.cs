/*
 * States of an attachment setting: enabled, or disabled through MDM or through the API.
 */
namespace CalreMex.EvneRo.Common
{
    public enum AttachmentConfigurationStatus
    {
        Enabled,
        DisabledViaMdm,
        DisabledViaApi
    }
}
