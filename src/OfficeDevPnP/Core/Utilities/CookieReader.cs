using System;
using System.Runtime.InteropServices;
using System.Text;

namespace OfficeDevPnP.Core.Utilities
{
    /// <summary>
    /// Allows cookies to be read from the Internet Explorer cookiejar
    /// (including HTTPOnly cookies)
    /// </summary>
    internal static class CookieReader
    {
        // from wininet.h
        private const int INTERNET_COOKIE_HTTPONLY = 0x00002000;

        #region Interop

        private static class NativeMethods
        {
            /// <summary>
            /// HTTPONLY is passed on both calls so that cookies marked HttpOnly are returned too,
            /// not just script-visible ones.
            /// </summary>
            [DllImport("wininet.dll",
                EntryPoint = "InternetGetCookieEx",
                CharSet = CharSet.Unicode,
                SetLastError = true)]
            public static extern bool InternetGetCookieEx(
                // we use a string for the URL instead of
                // a System.Uri object for simplicity
                string url,
                string cookieName,
                StringBuilder cookieData,
                ref Int32 size,
                Int32 flags,
                IntPtr pReserved);
        }

        #endregion

        /// <summary>
        /// Returns an IE cookie as a string
        /// </summary>
        /// <param name="url">URL to retrieve cookies for</param>
        /// <returns>Serialized string cookies</returns>
        public static string GetCookie(string url)
        {
            // The first call uses a capacity of 512; when that is too small, the call fails and
            // writes the needed size into datasize, which the retry uses.
            int datasize = 512;
            StringBuilder cookieData = new StringBuilder(datasize);

            // start out with StringBuilder of size 512
            if (!NativeMethods.InternetGetCookieEx(url, null, cookieData, ref datasize, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero))
            {
                // returns false when the supplied buffer is not large enough,
                // and sets datasize to the required buffer size
                if (datasize < 0)
                {
                    // A negative size leaves nothing to allocate, so the caller gets null rather
                    // than an empty string.
                    return null;
                }

                // allocate stringbuilder with proper buffer size
                cookieData = new StringBuilder(datasize);

                // and try again
                if (!NativeMethods.InternetGetCookieEx(url, null, cookieData, ref datasize, INTERNET_COOKIE_HTTPONLY, IntPtr.Zero))
                {
                    // A failed retry also yields null, so callers must check for null before using
                    // the cookie string.
                    return null;
                }
            }

            // Reached after either call succeeds; all cookies for the url come back as one
            // serialized string.
            return cookieData.ToString();
        }
    }
}
