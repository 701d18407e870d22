using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

namespace CalreMex.EvneRo.Common.Extensions
{
    /// <summary>
    /// Provides extension methods for <see cref="string"/>. Blank means null, empty or white space.
    /// </summary>
    public static class StringExtensions
    {
        private static readonly Regex LineBreakTagRegex = new Regex(@"<\s*br\s*/?\s*>|<\s*/\s*(p|div|li|h[1-6])\s*>", RegexOptions.IgnoreCase);
        private static readonly Regex TagRegex = new Regex(@"<[^>]*>");

        /// <summary>
        /// Gets the string, or <paramref name="fallback"/> when it is blank.
        /// </summary>
        public static string ToNonEmpty(this string value, string fallback) => string.IsNullOrWhiteSpace(value) ? fallback : value;

        /// <summary>
        /// Gets the string, or <c>null</c> when it is blank.
        /// </summary>
        public static string DefaultIfEmpty(this string value) => string.IsNullOrWhiteSpace(value) ? null : value;

        /// <summary>
        /// Decodes HTML character references such as "&amp;amp;"; <c>null</c> stays <c>null</c>.
        /// </summary>
        public static string ToHtmlDecodedString(this string value) => WebUtility.HtmlDecode(value);

        /// <summary>
        /// Removes HTML tags, turning line breaks and the ends of paragraphs, blocks and list items
        /// into new lines. Character references are left as they are.
        /// </summary>
        public static string ToPlainText(this string value)
        {
            if (value == null) { return null; }

            var text = LineBreakTagRegex.Replace(value, "\n");
            return TagRegex.Replace(text, string.Empty).Trim();
        }

        /// <summary>
        /// Parses the string as an integer; 0 when it is not one.
        /// </summary>
        public static int ToInt(this string value) => int.TryParse(value, out var result) ? result : 0;

        /// <summary>
        /// Parses a version such as "7.11.0.0"; <c>null</c> when the string is not one.
        /// </summary>
        public static Version ToVersion(this string value) => Version.TryParse(value?.Trim(), out var version) ? version : null;

        /// <summary>
        /// Tells whether the string is an absolute http or https URL.
        /// </summary>
        public static bool IsValidUrl(this string value)
            => Uri.TryCreate(value?.Trim(), UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);

        /// <summary>
        /// Gets the trimmed URL, prefixed with "http://" when it names no scheme. A <c>null</c> URL throws.
        /// </summary>
        public static string ToWellFormedUrl(this string url)
        {
            var trimmedUrl = url.Trim();
            return trimmedUrl.Contains("://") ? trimmedUrl : "http://" + trimmedUrl;
        }

        /// <summary>
        /// Reads the query of a URL, or a query string with or without its leading "?", into
        /// unescaped names and values; a later value replaces an earlier one of the same name.
        /// Names are matched with case. Gets <c>null</c> for a <c>null</c> string.
        /// </summary>
        public static IDictionary<string, string> ParseQueryString(this string value)
        {
            if (value == null) { return null; }

            var result = new Dictionary<string, string>();
            var queryStart = value.IndexOf('?');
            var query = queryStart >= 0 ? value.Substring(queryStart + 1) : value.Contains("=") ? value : string.Empty;
            var fragmentStart = query.IndexOf('#');
            if (fragmentStart >= 0)
            {
                query = query.Substring(0, fragmentStart);
            }

            foreach (var pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var separator = pair.IndexOf('=');
                var name = separator >= 0 ? pair.Substring(0, separator) : pair;
                var pairValue = separator >= 0 ? pair.Substring(separator + 1) : string.Empty;
                result[Unescape(name)] = Unescape(pairValue);
            }

            return result;
        }

        /// <summary>
        /// Wraps an HTML fragment in a page that fits the screen width and uses the platform's
        /// font; a full page (one with an html element) is returned as it is.
        /// </summary>
        public static string ToValidHtml(this string html, PlatformType platformType)
        {
            if (html != null && html.IndexOf("<html", StringComparison.OrdinalIgnoreCase) >= 0) { return html; }

            string fontFamily;
            switch (platformType)
            {
                case PlatformType.Ios:
                    fontFamily = "-apple-system, Helvetica, sans-serif";
                    break;
                case PlatformType.Uwp:
                    fontFamily = "'Segoe UI', sans-serif";
                    break;
                default:
                    fontFamily = "Roboto, sans-serif";
                    break;
            }

            return "<!DOCTYPE html><html><head><meta charset=\"utf-8\" />"
                + "<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\" />"
                + "<style>body { margin: 0; font-family: " + fontFamily + "; word-wrap: break-word; } img { max-width: 100%; }</style>"
                + "</head><body>" + html + "</body></html>";
        }

        private static string Unescape(string value) => Uri.UnescapeDataString(value.Replace('+', ' '));
    }
}
