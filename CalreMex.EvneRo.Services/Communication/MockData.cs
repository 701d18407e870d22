/*
 * Supplies fixed JSON response bodies as string properties, each an expression-bodied getter
 * returning a verbatim literal, so every read yields the same text and no state is shared or
 * changed. Being internal, these values are visible only inside the same assembly.
 */
using System;
namespace CalreMex.EvneRo.Services.Communication
{
    internal static partial class MockData
    {
        /// <summary>
        /// In these verbatim strings each doubled quote becomes one quote character, so this text
        /// parses as a JSON object with one boolean field.
        /// </summary>
        internal static string GetSiteStatusResponseJson => @"{    ""IsOnline"": true}";
        
        /// <summary>
        /// Numbers and booleans are left unquoted, so a JSON reader sees both ten-unit settings as
        /// numbers and the flags as booleans.
        /// </summary>
        internal static string GetSiteConfigResponseJson => @"{    ""CodeBaseVersion"": ""7.11.0.0"",    ""BrandingColor"": ""#f49136"",    ""UserValidationInterval"": 10,    ""UserInactivityTimeout"": 10,    ""IsGdprEnabled"": false,    ""IsSsoEnabled"": false,    ""IsMdmRequired"": false,    ""DisableDownloadingAttachments"": false,    ""DisableStoringAttachments"": false,    ""DisableAnalytics"": false,    ""UseJsonApi"": true}";

        internal static string GetSupportInfoResponseJson => @"{    ""Message"": ""Please call support contact"",    ""ContactName"": ""Jane Doe"",    ""Email"": ""jane.doe@support.example"",    ""Phone"": ""01632960000"",    ""Url"": ""https://www.support.example/""}";

        /// <summary>
        /// The trailing Z on the expiry marks the timestamp as UTC.
        /// </summary>
        internal static string GetAuthSessionResponseJson => @"{    ""Key"": ""00000000-0000-0000-0000-000000000000"",    ""ExpiresAt"": ""2019-02-04T19:00:38.9490768Z""}";

        /// <summary>
        /// Permissions is nested one level down and holds five boolean flags, three of them true.
        /// </summary>
        internal static string GetUserResponseJson => @"{    ""Username"": ""jdoe"",    ""Name"": ""Doe, Jane"",    ""HasOwnPassword"": true,    ""IsValid"": true,    ""AuthenticationType"": ""AuthToken"",    ""IsAuthenticated"": true,    ""Permissions"": {        ""CanCreateIncidents"": true,        ""CanSendMobileAppNotifications"": true,        ""CanSendSmsNotifications"": true,        ""CanSendEmailNotifications"": false,        ""CanSendVoiceNotifications"": false    }}";

        /// <summary>
        /// The top level is an array, not an object; its two entries share Type 0 and a name ending
        /// in a space, and differ only in Id and update time.
        /// </summary>
        internal static string GetPlansResponseJson => @"[    {        ""Type"": 0,        ""Id"": 759,        ""Name"": ""Finance "",        ""LastUpdatedDate"": ""2018-11-05T09:32:43""    },    {        ""Type"": 0,        ""Id"": 804,        ""Name"": ""Finance "",        ""LastUpdatedDate"": ""2018-11-05T09:17:42""    }]";
    }
}
