/*
 * Starts device tasks: the browser, the dialer, SMS, email, clipboard copy and file opening, each
 * returning a bool task result. It can also clear browser data and open the app's system settings.
 */
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IPlatformTaskService
    {
        Task<bool> OpenWebBrowserAsync(string url);

        Task<bool> DialNumberAsync(string phoneNumber, string callerName);

        Task<bool> ComposeSmsAsync(string phoneNumber);

        Task<bool> ComposeEmailAsync(string emailAddress);

        Task<bool> CopyToClipboardAsync(string value);

        Task<bool> OpenFileAsync(string filePath, string fileName, string mimeType);

        Task ClearBrowserDataAsync();

        Task OpenAppSystemSettingsAsync();
    }
}
