using CalreMex.EvneRo.Common.Entities;

namespace CalreMex.EvneRo.Common.Extensions
{
    /// <summary>
    /// Provides extension methods for <see cref="MessageBox"/>.
    /// </summary>
    public static class MessageBoxExtensions
    {
        /// <summary>
        /// Gets the unread messages over all folders; 0 for a <c>null</c> message box.
        /// </summary>
        public static int GetUnreadMessagesCount(this MessageBox messageBox) => messageBox?.UnreadMessagesCount ?? 0;
    }
}
