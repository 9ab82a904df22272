using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;

namespace EvriTra.Utilities.WebUtils
{
    /// <summary>
    /// Helpers for library locations that may be web addresses (cloud libraries) or local paths.
    /// </summary>
    public static class URLUtils
    {
        private static readonly ConcurrentDictionary<string, bool> _existingFilesCache = new ConcurrentDictionary<string, bool>();

        /// <summary>
        /// Everything up to and including the last '/' or '\' (the address without its last part).
        /// </summary>
        public static string RTrim(this string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }

            var index = url.LastIndexOfAny(new[] { '/', '\\' });
            return index < 0 ? string.Empty : url.Substring(0, index + 1);
        }

        /// <summary>
        /// The part after the last '/' or '\' (a file or bucket name); trailing separators are ignored.
        /// </summary>
        public static string LastPart(this string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }

            var trimmed = url.TrimEnd('/', '\\');
            var index = trimmed.LastIndexOfAny(new[] { '/', '\\' });
            return index < 0 ? trimmed : trimmed.Substring(index + 1);
        }

        /// <summary>
        /// True for an absolute http or https address.
        /// </summary>
        public static bool IsValidURL(this string url)
        {
            return !string.IsNullOrEmpty(url)
                   && Uri.TryCreate(url, UriKind.Absolute, out var uri)
                   && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Asks the server whether the address answers (HEAD request).
        /// </summary>
        public static bool FileExists(string url)
        {
            if (!IsValidURL(url))
            {
                return false;
            }

            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "HEAD";
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// FileExists, asked once per address.
        /// </summary>
        public static bool CachedFileExists(string url)
        {
            if (!IsValidURL(url))
            {
                return false;
            }

            return _existingFilesCache.GetOrAdd(url, FileExists);
        }

        public static bool DownloadFile(string url, string targetPath)
        {
            try
            {
                var directory = Path.GetDirectoryName(targetPath);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                using (var client = new WebClient())
                {
                    client.DownloadFile(url, targetPath);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool DeleteFile(string url)
        {
            if (!IsValidURL(url))
            {
                return false;
            }

            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "DELETE";
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    _existingFilesCache.TryRemove(url, out _);
                    return (int)response.StatusCode < 300;
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
