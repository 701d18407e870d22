/*
 * Gathers the actions a user can take on entities: opening a data item relative to the current
 * path, acting on a data field, creating incidents or notifications under a path and section,
 * notifying users, and opening a message in a folder.
 */
using CalreMex.EvneRo.Common.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IEntityActionService
    {
        Task OpenDataItemAsync(IDataItem dataItem, DataItemPath currentDataItemPath);

        Task ActionDataFieldAsync(DataField dataField);

        Task CreateIncidentAsync(DataItemPath dataItemPath, string sectionId);

        Task CreateNotificationAsync(DataItemPath dataItemPath, string sectionId);

        /// <summary>
        /// Each delivery channel has its own bool flag, and onFinish is a callback passed in
        /// addition to the returned task.
        /// </summary>
        Task<bool> NotifyUsersAsync(IList<string> recipients,
            string message,
            bool sendMobileAppNotification,
            bool sendSmsNotification,
            bool sendEmailNotification,
            bool sendVoiceNotification,
            bool sendToWorkDevicesOnly,
            Action onFinish);

        Task OpenMessageAsync(MessageFolderType folderType, Message message);
    }
}
