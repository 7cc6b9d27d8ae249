/*
 * Asks the Netapi32 join-state API whether the computer belongs to a domain, and caches the answer
 * for the lifetime of the process.
 */
using System;
using System.Runtime.InteropServices;

namespace GenerateVisioSvg
{
    /// <summary>
    /// Win32 API methods used by Generate-VisioDataVisualiser
    /// </summary>
    public static class Win32
    {
        #region NetGetJoinInformation

        private enum NetJoinStatus
        {
            NetSetupUnknownStatus = 0,
            NetSetupUnjoined,
            NetSetupWorkgroupName,
            NetSetupDomainName
        }

        [DllImport("Netapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern int NetGetJoinInformation(string server, out IntPtr domain, out NetJoinStatus status);

        [DllImport("Netapi32.dll")]
        static extern int NetApiBufferFree(IntPtr buffer);

        /// <summary>
        /// This is null until the first call; after that, IsInDomain returns it without calling the
        /// API again.
        /// </summary>
        private static bool? _isInDomain;
        /// <summary>
        /// Returns true if the computer is part of a domain
        /// </summary>
        public static bool IsInDomain()
        {
            if (_isInDomain.HasValue)
            {
                return _isInDomain.Value;
            }

            // A null server queries the local computer.
            NetGetJoinInformation(null, out IntPtr ptr, out NetJoinStatus status);
            // The API allocates the name buffer, which must be released with NetApiBufferFree, and
            // only when one was returned.
            if (ptr != IntPtr.Zero)
            {
                NetApiBufferFree(ptr);
            }

            // Workgroup, unjoined and unknown states all count as not being in a domain.
            _isInDomain = status == NetJoinStatus.NetSetupDomainName;
            return _isInDomain.Value;
        }

        #endregion
    }
}
