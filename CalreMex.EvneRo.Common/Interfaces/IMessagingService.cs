/*
 * Loads the whole message box or a single folder asynchronously, with an optional reload flag. It
 * also marks messages read or unread and clears its cache. Observables push busy state, box data
 * and unread counts, and matching properties hold the current values.
 */
using CalreMex.EvneRo.Common.Entities;
using System;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IMessagingService
    {
        IObservable<bool> IsBusyChanged { get; }
        IObservable<MessageBox> DataChanged { get; }
        IObservable<int> UnreadMessagesCountChanged { get; }

        bool IsBusy { get; }
        int UnreadMessagesCount { get; }

        Task<MessageBox> GetMessageBoxAsync(bool reload = false);

        Task<MessageFolder> GetMessageFolderAsync(MessageFolderType folderType, bool reload = false);

        Task SetMessageReadStatusAsync(int messageId, bool isRead);

        Task ClearCachedDataAsync();
    }
}
