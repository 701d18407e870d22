/*
 * Configuration event for the attachment-storing setting. Each disabled status maps to its Status
 * text. Enabled, or any other value, returns early with only Category set.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class MdmAttachmentStoring : ConfigurationAnalyticEvent
    {
        public MdmAttachmentStoring(AttachmentConfigurationStatus status) : base(MdmAttachmentStoringEventName)
        {
            string value;
            switch (status)
            {
                case AttachmentConfigurationStatus.DisabledViaMdm:
                    value = ValueDisabledViaMdm;
                    break;
                case AttachmentConfigurationStatus.DisabledViaApi:
                    value = ValueDisabledViaApi;
                    break;
                default:
                    return;
            }

            AddProperty(StatusPropertyName, value);
        }
    }
}
