/*
 * Derives stable identifiers: it reads the machine GUID that Windows keeps in the registry, and it
 * builds name-based version 5 UUIDs by hashing a namespace UUID together with a string. The two
 * methods share no state, and NewUuid returns the same Guid for the same namespace and value on
 * every run.
 */
using System;
using System.Text;
using static System.Environment;
using System.Net;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace GenerateVisioSvg
{
    /// <summary>
    /// Provides methods for working with UUIDs
    /// </summary>
    public static class Uuid
    {
        /// <summary>
        /// Gets the Windows machine id
        /// </summary>
        /// <param name="def">Default value if unable to get the Windows machine id</param>
        public static string GetWindowsId(string def)
        {
            // On a 64-bit OS the 64-bit view is forced, so a 32-bit process reads the real key
            // instead of a redirected copy.
            using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Default))
            {
                using (RegistryKey cryptographyKey = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography", false))
                {
                    // A missing key yields def, but a missing MachineGuid value yields an empty
                    // string, not def.
                    return cryptographyKey == null ? def : Convert.ToString(cryptographyKey.GetValue("MachineGuid"));
                }
            }
        }

        /// <summary>
        /// Creates a new UUID
        /// </summary>
        /// <param name="namespaceGuid">UUID of the namespace</param>
        /// <param name="value">Value</param>
        public static Guid NewUuid(Guid namespaceGuid, string value)
        {
            byte[] namespaceBytes = namespaceGuid.ToByteArray();
            // 0b0101 << 12 is 0x5000, which puts the version nibble at the top of the third field.
            short version = 0b0101 << 12; // UUIDv5

            int n1 = BitConverter.ToInt32(namespaceBytes, 0);
            short n2 = BitConverter.ToInt16(namespaceBytes, 4);
            short n3 = BitConverter.ToInt16(namespaceBytes, 6);

            // Guid stores its first three fields little-endian, and swapping them gives the
            // big-endian byte order that the hash is defined over.
            n1 = IPAddress.HostToNetworkOrder(n1);
            n2 = IPAddress.HostToNetworkOrder(n2);
            n3 = IPAddress.HostToNetworkOrder(n3);

            // Encoding.Unicode is UTF-16LE, so "ab" adds four bytes.
            byte[] valueBytes = Encoding.Unicode.GetBytes(value);

            byte[] arr = new byte[namespaceBytes.Length + valueBytes.Length];
            Buffer.BlockCopy(BitConverter.GetBytes(n1), 0, arr, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(n2), 0, arr, 4, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(n3), 0, arr, 6, 2);
            Buffer.BlockCopy(namespaceBytes, 8, arr, 8, 8);
            Buffer.BlockCopy(valueBytes, 0, arr, 16, valueBytes.Length);

            byte[] hash;
            using (SHA1 sha1 = SHA1.Create())
            {
                hash = sha1.ComputeHash(arr);
            }

            n1 = BitConverter.ToInt32(hash, 0);
            n2 = BitConverter.ToInt16(hash, 4);
            n3 = BitConverter.ToInt16(hash, 6);

            // These first hash bytes are read as big-endian fields so the version mask applies to
            // numeric values, and GetBytes later writes them back little-endian for the Guid
            // constructor.
            n1 = IPAddress.NetworkToHostOrder(n1);
            n2 = IPAddress.NetworkToHostOrder(n2);
            n3 = IPAddress.NetworkToHostOrder(n3);

            // For example, 0xABCD becomes 0x0BCD and then 0x5BCD.
            n3 &= 0x0FFF;
            n3 += version;

            // This keeps the low six bits and sets the top two to 10, the RFC variant.
            hash[8] &= 0b0011_1111;
            hash[8] |= 0b1000_0000;

            byte[] newGuid = new byte[16];

            // Only 16 of SHA-1's 20 bytes are kept, and the first eight are then overwritten by
            // the adjusted fields.
            Buffer.BlockCopy(hash, 0, newGuid, 0, 16);
            Buffer.BlockCopy(BitConverter.GetBytes(n1), 0, newGuid, 0, 4);
            Buffer.BlockCopy(BitConverter.GetBytes(n2), 0, newGuid, 4, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(n3), 0, newGuid, 6, 2);

            return new Guid(newGuid);
        }
    }
}
