/*
 * Stores, reads and removes one password per storage type and URL as generic entries in the
 * Windows Credential Manager, through the advapi32 credential API. All three public methods build
 * the same target name. A password saved for a URL is therefore read and deleted under that URL,
 * with or without a trailing slash. The password is kept as UTF-16 text without a terminating
 * null, and reading turns the stored byte count back into characters.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace GenerateVisioSvg
{
    public enum StorageType
    {
        SharePoint
    }

    /// <summary>
    /// Generic credentials in the Windows credential manager, one entry per storage type and URL.
    /// </summary>
    internal static class CredManUtil
    {
        private const int CRED_TYPE_GENERIC = 1;
        private const int CRED_PERSIST_LOCAL_MACHINE = 2;
        /// <summary>
        /// CredDelete reports this Win32 error when no entry has the target name; DeleteCredentials
        /// treats it as success.
        /// </summary>
        private const int ERROR_NOT_FOUND = 1168;

        /// <summary>
        /// The marshaller maps these fields in declaration order onto the Win32 CREDENTIAL
        /// structure, so reordering them breaks both reading and writing.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct CREDENTIAL
        {
            public int Flags;
            public int Type;
            public string TargetName;
            public string Comment;
            public long LastWritten;
            public int CredentialBlobSize;
            public IntPtr CredentialBlob;
            public int Persist;
            public int AttributeCount;
            public IntPtr Attributes;
            public string TargetAlias;
            public string UserName;
        }

        [DllImport("advapi32.dll", EntryPoint = "CredReadW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredRead(string target, int type, int flags, out IntPtr credential);

        [DllImport("advapi32.dll", EntryPoint = "CredWriteW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredWrite(ref CREDENTIAL credential, int flags);

        [DllImport("advapi32.dll", EntryPoint = "CredDeleteW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredDelete(string target, int type, int flags);

        [DllImport("advapi32.dll")]
        private static extern void CredFree(IntPtr buffer);

        /// <summary>
        /// The trailing slash is trimmed, so an entry is found however the URL was typed.
        /// </summary>
        private static string TargetName(string url, StorageType storageType) => $"{storageType}:{url?.TrimEnd('/')}";

        /// <summary>
        /// Returns false, with a null password, whenever CredRead fails; the kind of failure is not
        /// examined.
        /// </summary>
        public static bool TryGetPassword(string url, out string password, StorageType storageType)
        {
            password = null;
            if (!CredRead(TargetName(url, storageType), CRED_TYPE_GENERIC, 0, out IntPtr ptr)) return false;
            try
            {
                var credential = (CREDENTIAL) Marshal.PtrToStructure(ptr, typeof(CREDENTIAL));
                // CredentialBlobSize counts bytes and each UTF-16 character takes two, so a
                // 10-byte blob gives a 5-character password.
                password = Marshal.PtrToStringUni(credential.CredentialBlob, credential.CredentialBlobSize / 2);
                return true;
            }
            finally
            {
                // The buffer belongs to the credential API, so it is released here even if copying
                // the structure throws.
                CredFree(ptr);
            }
        }

        public static void SaveCredentials(string url, string userName, string password, StorageType storageType)
        {
            // The blob size is the UTF-16 byte count without the null that StringToCoTaskMemUni
            // appends, which matches how TryGetPassword reads it back. A null password throws at
            // password.Length before anything is written.
            var credential = new CREDENTIAL
            {
                Type = CRED_TYPE_GENERIC,
                TargetName = TargetName(url, storageType),
                UserName = userName,
                CredentialBlobSize = password.Length * 2,
                CredentialBlob = Marshal.StringToCoTaskMemUni(password),
                Persist = CRED_PERSIST_LOCAL_MACHINE
            };
            try
            {
                if (!CredWrite(ref credential, 0)) throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            finally
            {
                Marshal.FreeCoTaskMem(credential.CredentialBlob);
            }
        }

        /// <summary>
        /// Deleting an entry that does not exist is no error.
        /// </summary>
        public static void DeleteCredentials(string url, StorageType storageType)
        {
            // The last error is read right after CredDelete, before any other interop call can
            // replace it.
            if (!CredDelete(TargetName(url, storageType), CRED_TYPE_GENERIC, 0) && Marshal.GetLastWin32Error() != ERROR_NOT_FOUND)
                throw new Win32Exception(Marshal.GetLastWin32Error());
        }
    }
}
