using System;

namespace EvriTra.Utilities.WebUtils
{
    public static class URLUtils
    {
        /// <summary>
        /// True for an absolute http or https address.
        /// </summary>
        public static bool IsValidURL(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// The text after the last slash, e.g. "Doors" for "https://host/buckets/Doors/".
        /// </summary>
        public static string LastPart(string url)
        {
            if (string.IsNullOrEmpty(url))
                return url;
            var trimmed = url.TrimEnd('/', '\\');
            int index = Math.Max(trimmed.LastIndexOf('/'), trimmed.LastIndexOf('\\'));
            return trimmed.Substring(index + 1);
        }
    }
}
