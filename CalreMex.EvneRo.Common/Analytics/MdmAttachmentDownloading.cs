/*
 * Configuration event for the attachment-downloading setting. A disabled status maps to its
 * matching Status text. Enabled, or any other value, returns early and leaves only the Category
 * property.
 */
namespace CalreMex.EvneRo.Common.Analytics
{
    public class MdmAttachmentDownloading : ConfigurationAnalyticEvent
    {
        public MdmAttachmentDownloading(AttachmentConfigurationStatus status) : base(MdmAttachmentDownloadingEventName)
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
