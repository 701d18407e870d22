/*
 * Supplies one constant JSON text for entity 759 and does no parsing or I/O of its own. The text
 * is a tree: each node has the same keys, and a node either holds child nodes in Items with Fields
 * null, or holds Label/Value/FieldType/MimeType entries in Fields with Items null. Type is 0 on
 * every node of the first kind and 1 on every node of the second. Id values run from 1 to 57 with
 * none repeated, so an Id lookup finds a single node. The same NotificationRecipientId string can
 * appear on several nodes.
 */
using CalreMex.EvneRo.Common.DataModels;
using System;

namespace CalreMex.EvneRo.Services.Communication
{
    internal static partial class MockData
    {
        /// <summary>
        /// The expression body hands back the same literal on every read, so callers must
        /// deserialize it themselves. Inside the verbatim string a doubled quote becomes one JSON
        /// quote. A sequence such as \r\n stays as a literal backslash and letters, which the JSON
        /// reader then turns into a line break inside the HTML Value. Any Value can be null, so
        /// readers must tolerate a missing field value. Every LastUpdatedDate is
        /// 0001-01-01T00:00:00, which deserializes to DateTime.MinValue. The root Name ends with a
        /// trailing space.
        /// </summary>
        internal static string GetPlan759ResponseJson =>
@"{
    ""EntityId"": 759,
    ""SectionId"": null,
    ""Description"": null,
    ""IconType"": 6,
    ""HasNotification"": false,
    ""IsGrouped"": false,
    ""IsSelected"": false,
    ""HasSiblingNavigation"": false,
    ""NotificationRecipientId"": null,
    ""Fields"": null,
    ""Items"": [
        {
            ""SectionId"": ""Introduction"",
            ""Description"": null,
            ""IconType"": 5,
            ""HasNotification"": false,
            ""IsGrouped"": false,
            ""IsSelected"": false,
            ""HasSiblingNavigation"": false,
            ""NotificationRecipientId"": """",
            ""Fields"": null,
            ""Items"": [
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": null,
                    ""Fields"": [
                        {
                            ""Label"": ""Title"",
                            ""Value"": ""BCP Entity - Purpose and Scope"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Content"",
                            ""Value"": ""<p>This plan documents the actions to be taken in order to minimise disruption to the critical business processes in the event of a major incident or event or foreseen event that has the potential to affect business as usual operations.</p>"",
                            ""FieldType"": 6,
                            ""MimeType"": ""text/html""
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 3,
                    ""Name"": ""BCP Entity - Purpose and Scope"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": null,
                    ""Fields"": [
                        {
                            ""Label"": ""Title"",
                            ""Value"": ""Plan Use"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Content"",
                            ""Value"": ""<p>The plan has been designed to be used in circumstances where:&nbsp;</p>\r\n<ul>\r\n<li>The site or critical assets or resources used by the business have been affected by an unforeseen event (such as denial of access to a site, loss of site, etc) that threatens business as usual;</li>\r\n</ul>\r\n<p>Authority to invoke this plan will come from the Crisis Management Team (CMT)</p>"",
                            ""FieldType"": 6,
                            ""MimeType"": ""text/html""
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 4,
                    ""Name"": ""Plan Use"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": null,
                    ""Fields"": [
                        {
                            ""Label"": ""Title"",
                            ""Value"": ""Maintenance and Updates"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Content"",
                            ""Value"": ""<p>This plan should be updated on a six monthly basis and be signed-off by the plan owner.<br>Plan owners will communicate the plan contents and procedures to all staff named in the plan and ensure that they are aware of their respective roles and responsibilities.<br><br>Where business changes occur that will alter the requirements for BCM, these should force a review of current BCM arrangements and plan. <br><br>The impact on the plan should be considered as part of all new projects and business initiatives.</p>"",
                            ""FieldType"": 6,
                            ""MimeType"": ""text/html""
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 5,
                    ""Name"": ""Maintenance and Updates"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                }
            ],
            ""Type"": 0,
            ""Id"": 2,
            ""Name"": ""Plan Introduction"",
            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
        },
        {
            ""SectionId"": ""Responsibilities"",
            ""Description"": null,
            ""IconType"": 12,
            ""HasNotification"": true,
            ""IsGrouped"": false,
            ""IsSelected"": false,
            ""HasSiblingNavigation"": false,
            ""NotificationRecipientId"": """",
            ""Fields"": null,
            ""Items"": [
                {
                    ""SectionId"": null,
                    ""Description"": ""Team Leader"",
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00084"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Bain, Phillip"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Role"",
                            ""Value"": ""Team Leader"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Email"",
                            ""Value"": ""pbain@example.com"",
                            ""FieldType"": 4,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 7,
                    ""Name"": ""Bain, Phillip"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": ""Deputy Team Leader"",
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00108"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Belshaw, James"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Role"",
                            ""Value"": ""Deputy Team Leader"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Email"",
                            ""Value"": ""jbelshaw@example.com"",
                            ""FieldType"": 4,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 8,
                    ""Name"": ""Belshaw, James"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": ""Co-ordinator"",
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00175"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""O'Sullivan, Richard"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Role"",
                            ""Value"": ""Co-ordinator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Email"",
                            ""Value"": ""rosullivan@example.com"",
                            ""FieldType"": 4,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 9,
                    ""Name"": ""O'Sullivan, Richard"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": ""Member"",
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00176"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Quinlan, Albert"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Role"",
                            ""Value"": ""Member"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Email"",
                            ""Value"": ""aquinlan@example.com"",
                            ""FieldType"": 4,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 10,
                    ""Name"": ""Quinlan, Albert"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                }
            ],
            ""Type"": 0,
            ""Id"": 6,
            ""Name"": ""BC Recovery Team"",
            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
        },
        {
            ""SectionId"": ""InternalContacts"",
            ""Description"": null,
            ""IconType"": 4,
            ""HasNotification"": true,
            ""IsGrouped"": true,
            ""IsSelected"": false,
            ""HasSiblingNavigation"": false,
            ""NotificationRecipientId"": """",
            ""Fields"": null,
            ""Items"": [
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00084"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Bain, Phillip"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Financial Controller"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 12,
                    ""Name"": ""Bain, Phillip"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00196"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Bartolocci, Fabrizio"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 13,
                    ""Name"": ""Bartolocci, Fabrizio"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00108"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Belshaw, James"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Financial Controller"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 14,
                    ""Name"": ""Belshaw, James"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00179"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Bridger, David"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 15,
                    ""Name"": ""Bridger, David"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00180"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Dark, Julia"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 16,
                    ""Name"": ""Dark, Julia"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00192"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Doyle, Jacob"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 17,
                    ""Name"": ""Doyle, Jacob"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00181"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Emery, Jake"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 18,
                    ""Name"": ""Emery, Jake"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00195"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Falcone, Antonio"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 19,
                    ""Name"": ""Falcone, Antonio"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00182"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Grovesnor, Reginald"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 20,
                    ""Name"": ""Grovesnor, Reginald"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00183"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Ireland, Irene"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 21,
                    ""Name"": ""Ireland, Irene"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00184"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Kitchener, Kenneth"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 22,
                    ""Name"": ""Kitchener, Kenneth"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00185"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""MacAllister, Dennis"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 23,
                    ""Name"": ""MacAllister, Dennis"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00186"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Newberry, Roxanne"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 24,
                    ""Name"": ""Newberry, Roxanne"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00175"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""O'Sullivan, Richard"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Senior Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 25,
                    ""Name"": ""O'Sullivan, Richard"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00187"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Pickernell, Ross"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 26,
                    ""Name"": ""Pickernell, Ross"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00176"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Quinlan, Albert"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 27,
                    ""Name"": ""Quinlan, Albert"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00191"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Quinn, Isabella"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Senior Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 28,
                    ""Name"": ""Quinn, Isabella"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00188"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Roseblade, Gerald"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 29,
                    ""Name"": ""Roseblade, Gerald"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00193"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Shaw, Ethan"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 30,
                    ""Name"": ""Shaw, Ethan"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00177"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Smarts, Brian"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 31,
                    ""Name"": ""Smarts, Brian"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00190"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Thackeray, Jessica"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 32,
                    ""Name"": ""Thackeray, Jessica"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00178"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Unsworthy, Nigel"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 33,
                    ""Name"": ""Unsworthy, Nigel"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00194"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Williams, Emma"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 34,
                    ""Name"": ""Williams, Emma"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": true,
                    ""NotificationRecipientId"": ""E00189"",
                    ""Fields"": [
                        {
                            ""Label"": ""Name"",
                            ""Value"": ""Young, Colin"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Position"",
                            ""Value"": ""Finance Administrator"",
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Business Team"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Site"",
                            ""Value"": null,
                            ""FieldType"": 0,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Number"",
                            ""Value"": ""0123 456789"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Work Mobile"",
                            ""Value"": ""078 654321"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Alternate Mobile"",
                            ""Value"": null,
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Home Phone"",
                            ""Value"": ""023 987654"",
                            ""FieldType"": 2,
                            ""MimeType"": null
                        },
                        {
                            ""Label"": ""Personal Email"",
                            ""Value"": null,
                            ""FieldType"": 4,
                            ""MimeType"": null
                        }
                    ],
                    ""Items"": null,
                    ""Type"": 1,
                    ""Id"": 35,
                    ""Name"": ""Young, Colin"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                }
            ],
            ""Type"": 0,
            ""Id"": 11,
            ""Name"": ""Internal Contacts"",
            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
        },
        {
            ""SectionId"": ""CMTMembers"",
            ""Description"": null,
            ""IconType"": 12,
            ""HasNotification"": false,
            ""IsGrouped"": false,
            ""IsSelected"": false,
            ""HasSiblingNavigation"": false,
            ""NotificationRecipientId"": """",
            ""Fields"": null,
            ""Items"": [
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": false,
                    ""NotificationRecipientId"": null,
                    ""Fields"": null,
                    ""Items"": [
                        {
                            ""SectionId"": null,
                            ""Description"": ""CMT Leader"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Strategic Crisis Management Team"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Adams, Michael"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""CMT Leader"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 37,
                            ""Name"": ""Adams, Michael"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        },
                        {
                            ""SectionId"": null,
                            ""Description"": ""CMT Deputy"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Strategic Crisis Management Team"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Casson, Samantha"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""CMT Deputy"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 38,
                            ""Name"": ""Casson, Samantha"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        },
                        {
                            ""SectionId"": null,
                            ""Description"": ""CMT Logist"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Strategic Crisis Management Team"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Hunter, Hugo"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""CMT Logist"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 39,
                            ""Name"": ""Hunter, Hugo"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        },
                        {
                            ""SectionId"": null,
                            ""Description"": ""CMT Communications"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Strategic Crisis Management Team"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Olden, Danielle"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""CMT Communications"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 40,
                            ""Name"": ""Olden, Danielle"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        },
                        {
                            ""SectionId"": null,
                            ""Description"": ""CMT Dealership Representative"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Strategic Crisis Management Team"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Farrell, Charles"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""CMT Dealership Representative"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 41,
                            ""Name"": ""Farrell, Charles"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        },
                        {
                            ""SectionId"": null,
                            ""Description"": ""CMT Distrubution and Logistics Representative"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Strategic Crisis Management Team"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Docherty, Richard"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""CMT Distrubution and Logistics Representative"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 42,
                            ""Name"": ""Docherty, Richard"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        },
                        {
                            ""SectionId"": null,
                            ""Description"": ""CMT Manufacturing Representative"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Strategic Crisis Management Team"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Affleck, Sarah"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""CMT Manufacturing Representative"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 43,
                            ""Name"": ""Affleck, Sarah"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        },
                        {
                            ""SectionId"": null,
                            ""Description"": ""CMT Parts Representative"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Strategic Crisis Management Team"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Morris, Judith"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""CMT Parts Representative"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 44,
                            ""Name"": ""Morris, Judith"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        }
                    ],
                    ""Type"": 0,
                    ""Id"": 45,
                    ""Name"": ""Strategic Crisis Management Team"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": false,
                    ""NotificationRecipientId"": null,
                    ""Fields"": null,
                    ""Items"": [
                        {
                            ""SectionId"": null,
                            ""Description"": ""Internal & External Communications"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Key Support Functions"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Munnery, Justin"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""Internal & External Communications"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 46,
                            ""Name"": ""Munnery, Justin"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        },
                        {
                            ""SectionId"": null,
                            ""Description"": ""Facilities"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Key Support Functions"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Irish, Mollie"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""Facilities"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 47,
                            ""Name"": ""Irish, Mollie"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        },
                        {
                            ""SectionId"": null,
                            ""Description"": ""HR"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Key Support Functions"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Huggins, Henry"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""HR"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 48,
                            ""Name"": ""Huggins, Henry"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        },
                        {
                            ""SectionId"": null,
                            ""Description"": ""IT"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Key Support Functions"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Danks, Timothy"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""IT"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 49,
                            ""Name"": ""Danks, Timothy"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        },
                        {
                            ""SectionId"": null,
                            ""Description"": ""Enviroment & Health and Safety"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Key Support Functions"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Earnshaw, Jennifer"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""Enviroment & Health and Safety"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 50,
                            ""Name"": ""Earnshaw, Jennifer"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        },
                        {
                            ""SectionId"": null,
                            ""Description"": ""Legal"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Key Support Functions"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Lacey, Leonard"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""Legal"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 51,
                            ""Name"": ""Lacey, Leonard"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        }
                    ],
                    ""Type"": 0,
                    ""Id"": 52,
                    ""Name"": ""Key Support Functions"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                },
                {
                    ""SectionId"": null,
                    ""Description"": null,
                    ""IconType"": 0,
                    ""HasNotification"": false,
                    ""IsGrouped"": false,
                    ""IsSelected"": false,
                    ""HasSiblingNavigation"": false,
                    ""NotificationRecipientId"": null,
                    ""Fields"": null,
                    ""Items"": [
                        {
                            ""SectionId"": null,
                            ""Description"": ""Team Leader"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Finance Head Office BC Recovery Team"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Bain, Phillip"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""Team Leader"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 53,
                            ""Name"": ""Bain, Phillip"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        },
                        {
                            ""SectionId"": null,
                            ""Description"": ""Deputy Team Leader"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Finance Head Office BC Recovery Team"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Belshaw, James"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""Deputy Team Leader"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 54,
                            ""Name"": ""Belshaw, James"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        },
                        {
                            ""SectionId"": null,
                            ""Description"": ""Co-ordinator"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Finance Head Office BC Recovery Team"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""O'Sullivan, Richard"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""Co-ordinator"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 55,
                            ""Name"": ""O'Sullivan, Richard"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        },
                        {
                            ""SectionId"": null,
                            ""Description"": ""Member"",
                            ""IconType"": 0,
                            ""HasNotification"": false,
                            ""IsGrouped"": false,
                            ""IsSelected"": false,
                            ""HasSiblingNavigation"": true,
                            ""NotificationRecipientId"": null,
                            ""Fields"": [
                                {
                                    ""Label"": ""Team"",
                                    ""Value"": ""Finance Head Office BC Recovery Team"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Name"",
                                    ""Value"": ""Quinlan, Albert"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Role"",
                                    ""Value"": ""Member"",
                                    ""FieldType"": 0,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Number"",
                                    ""Value"": ""0123 456789"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Work Mobile"",
                                    ""Value"": ""078 654321"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                },
                                {
                                    ""Label"": ""Home"",
                                    ""Value"": ""023 987654"",
                                    ""FieldType"": 2,
                                    ""MimeType"": null
                                }
                            ],
                            ""Items"": null,
                            ""Type"": 1,
                            ""Id"": 56,
                            ""Name"": ""Quinlan, Albert"",
                            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                        }
                    ],
                    ""Type"": 0,
                    ""Id"": 57,
                    ""Name"": ""Finance Head Office BC Recovery Team"",
                    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
                }
            ],
            ""Type"": 0,
            ""Id"": 36,
            ""Name"": ""Key Teams"",
            ""LastUpdatedDate"": ""0001-01-01T00:00:00""
        }
    ],
    ""Type"": 0,
    ""Id"": 1,
    ""Name"": ""Finance "",
    ""LastUpdatedDate"": ""0001-01-01T00:00:00""
}";
    }
}
