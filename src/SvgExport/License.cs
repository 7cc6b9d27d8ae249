using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using Microsoft.Win32;

namespace SvgExport
{
    internal class LicenseInfo
    {
        public string ProductName { get; set; }
        public string UserName { get; set; }
        public DateTime? ExpireDate { get; set; }
    }

    /// <summary>
    /// A key is "base64(product|user|edition|expiry).base64(signature)": edition is Full or Community,
    /// expiry is yyyy-MM-dd or empty, and the signature is RSA SHA-256 over the UTF-8 fields text,
    /// checked with the public key below only.
    /// </summary>
    internal static class License
    {
        private const string PublicKey = "<RSAKeyValue><Modulus>qvw1S3/yRtbgExwzKFun7J14As0YtVv9y74+VDQUir5ahxDfFrpip3iHu89epsW/F/Tjpce+LOklbrMhonIUWQSaa0zhObE7+ce5Gul6I8SjvHM/Kx0x3Ng/+DzUmXob+EXlKsdSnvcy6pS9kuubCFKOdzPWmPVz7z5ia3rqXZXZ+Fahnq7BQUAB0Yz+T9vy69QTLXJfv4kRWnWWOohhaHZkfWuuIEiHNYGHaaQWY85QEOWJ+uaa4psBKwOzflc8HnKXMVrGAbl7VAKlMM0mKMKPPMPr0mnZua2EDVGyBoKS1pOc9g6vXVgRKu6rjOrRWmWOnmcDWbKBmtet1+osSQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        private const string KeyPath = @"Software\SvgExport";
        private const int EvaluationDays = 30;

        /// <summary>
        /// The current user's key wins over the one kept for all users; null when neither is kept.
        /// </summary>
        public static string GetLicense()
        {
            return Read(Registry.CurrentUser, "License") ?? Read(Registry.LocalMachine, "License");
        }

        public static bool IsLicenseValid(string license)
        {
            return Parse(license)?[2] == "Full";
        }

        public static LicenseInfo GetLicenseInfo(string license)
        {
            var fields = Parse(license);
            return new LicenseInfo
            {
                ProductName = fields[0],
                UserName = fields[1],
                ExpireDate = fields[3].Length > 0 ? DateTime.ParseExact(fields[3], "yyyy-MM-dd", CultureInfo.InvariantCulture) : (DateTime?)null
            };
        }

        public static bool IsCommunity()
        {
            return Parse(GetLicense())?[2] == "Community";
        }

        public static bool IsEvaluation()
        {
            return GetEvaluationDyasLeft() > 0;
        }

        /// <summary>
        /// The evaluation starts the first time this is asked; the start date is kept for the
        /// current user.
        /// </summary>
        public static int GetEvaluationDyasLeft()
        {
            var start = Read(Registry.CurrentUser, "EvaluationStart");
            if (start == null)
            {
                start = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                Write(Registry.CurrentUser, "EvaluationStart", start);
            }

            var used = (DateTime.Today - DateTime.ParseExact(start, "yyyy-MM-dd", CultureInfo.InvariantCulture)).Days;
            return Math.Max(0, EvaluationDays - used);
        }

        /// <summary>
        /// Keeps a key whose signature checks, for all users when the user is an administrator.
        /// </summary>
        public static bool SetLicense(string key)
        {
            if (Parse(key) == null)
                return false;

            Write(IsAdmin() ? Registry.LocalMachine : Registry.CurrentUser, "License", key.Trim());
            return true;
        }

        public static bool IsAdmin()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// The four fields of a key whose signature checks, or null for any other text.
        /// </summary>
        private static string[] Parse(string license)
        {
            try
            {
                var parts = license.Trim().Split('.');
                var data = Convert.FromBase64String(parts[0]);
                var fields = Encoding.UTF8.GetString(data).Split('|');
                using (var rsa = new RSACryptoServiceProvider())
                {
                    rsa.FromXmlString(PublicKey);
                    var signed = parts.Length == 2 && fields.Length == 4 &&
                        rsa.VerifyData(data, Convert.FromBase64String(parts[1]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                    return signed ? fields : null;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string Read(RegistryKey root, string name)
        {
            using (var key = root.OpenSubKey(KeyPath))
                return key?.GetValue(name) as string;
        }

        private static void Write(RegistryKey root, string name, string value)
        {
            using (var key = root.CreateSubKey(KeyPath))
                key.SetValue(name, value);
        }
    }
}
