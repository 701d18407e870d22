/*
 * Read-only MDM settings: an enabled flag, a server URL and a username that each have an edit
 * flag, and switches for attachments.
 */
namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IManagedAppConfig
    {
        bool IsMdmEnabled { get; }

        string ServerUrl { get; }

        bool EnableMdmServerUrlEditing { get; }

        string Username { get; }

        bool EnableMdmUsernameEditing { get; }

        bool DisableDownloadingAttachments { get; }

        bool DisableStoringAttachments { get; }
    }
}
