/*
 * Describes a document by its URL and MIME type and derives a file name from them. Setting Url
 * takes the Id from the URL's query string, and setting MimeType maps it to an extension. Either
 * setter then rebuilds FileName from Id and Extension, so the end result does not depend on which
 * one is set first. The derived members have private setters and JSON skips them, so after
 * deserialization they come only from the two setters running again. The static Comparer treats
 * documents as equal when the URL and MIME type match, ignoring case.
 */
using System;
using System.Collections.Generic;
using CalreMex.EvneRo.Common.Extensions;
using Newtonsoft.Json;

namespace CalreMex.EvneRo.Common.Entities
{
    public class OfflineDocument
    {
        public static readonly IEqualityComparer<OfflineDocument> Comparer = new OfflineDocumentComparer();

        private const string IdParameter = "Id";
        private const string DefaultFileExtension = "file";

        private string mimeType;
        public string MimeType
        {
            get { return this.mimeType; }
            set
            {
                // Assigning the current value again skips the rebuild. Setting null while the
                // value is still null therefore leaves Extension null rather than the default, and
                // FileName then has no extension.
                if (EqualityComparer<string>.Default.Equals(mimeType, value)) { return; }

                this.mimeType = value;
                this.Extension = GetExtension(value);
                this.FileName = GetFileName(this.Id, this.Extension);
            }
        }

        private string url;
        public string Url
        {
            get { return this.url; }
            set
            {
                if (EqualityComparer<string>.Default.Equals(url, value)) { return; }

                this.url = value;
                // An absolute URL with a non-blank Id query parameter yields that Id, and anything
                // else yields null, which in turn makes FileName null.
                this.Id = GetId(value);
                this.FileName = GetFileName(this.Id, this.Extension);
            }
        }

        [JsonIgnore]
        public string Id { get; private set; }

        [JsonIgnore]
        public string Extension { get; private set; }

        [JsonIgnore]
        public string FileName { get; private set; }

        private static String GetExtension(String mimeType)
        {
            if (String.IsNullOrWhiteSpace(mimeType)) { return DefaultFileExtension; }

            // Matching ignores case and surrounding spaces, so " Image/JPG " gives jpg, while an
            // unlisted type such as video/mp4 falls through to the default, file.
            switch (mimeType.Trim().ToLower())
            {
                case "text/html":
                // Plain text is also stored with the html extension.
                case "text/plain":
                    return "html";
                case "image/jpeg":
                case "image/jpg":
                    return "jpg";
                case "image/png":
                    return "png";
                case "image/gif":
                    return "gif";
                case "application/zip":
                case "application/x-zip-compressed":
                    return "zip";
                case "application/msword":
                    return "doc";
                case "application/vnd.openxmlformats-officedocument.wordprocessingml.document":
                    return "docx";
                case "application/vnd.ms-excel":
                    return "xls";
                case "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet":
                    return "xlsx";
                case "application/vnd.ms-powerpoint":
                    return "ppt";
                case "application/vnd.openxmlformats-officedocument.presentationml.presentation":
                    return "pptx";
                case "application/pdf":
                    return "pdf";
            }

            return DefaultFileExtension;
        }

        private static String GetId(String url)
        {
            Uri urlParsed;
            if (!Uri.TryCreate(url, UriKind.Absolute, out urlParsed)) { return null; }

            var urlParameters = urlParsed.Query.ParseQueryString();
            if (urlParameters == null || !urlParameters.ContainsKey(IdParameter)) { return null; }

            var urlId = urlParameters[IdParameter];
            return String.IsNullOrWhiteSpace(urlId) ? null : urlId;
        }

        /// <summary>
        /// With Id 42 and Extension pdf, the result is 42.pdf. A blank extension leaves just the
        /// trimmed name.
        /// </summary>
        private static String GetFileName(String name, String extension)
        {
            if (String.IsNullOrWhiteSpace(name)) { return null; }
            if (String.IsNullOrWhiteSpace(extension)) { return name.Trim(); }

            return name.Trim() + "." + extension.Trim();
        }
    }

    internal class OfflineDocumentComparer : IEqualityComparer<OfflineDocument>
    {
        public bool Equals(OfflineDocument x, OfflineDocument y)
        {
            return String.Equals(x?.MimeType, y?.MimeType, StringComparison.OrdinalIgnoreCase)
                && String.Equals(x?.Url, y?.Url, StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(OfflineDocument obj)
        {
            int hash = 17;
            // ToLower keeps the hash in step with the case-insensitive Equals above.
            hash = hash * 23 + ((obj == null || obj.MimeType == null) ? 0 : obj.MimeType.ToLower().GetHashCode());
            hash = hash * 23 + ((obj == null || obj.Url == null) ? 0 : obj.Url.ToLower().GetHashCode());
            return hash;
        }
    }
}
