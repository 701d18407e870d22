/*
 * Shows a titled document, either from a URL with a MIME type or from raw HTML.
 */
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IDocumentHandlingService
    {
        Task OpenDocumentAsync(string title, string url, string mimeType);

        Task ShowHtmlContentAsync(string title, string html);
    }
}
