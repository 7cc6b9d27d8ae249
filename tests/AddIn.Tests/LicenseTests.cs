/*
 * Checks the licence gate in License against registry values that LicenceProfile writes under
 * Software\SvgExport for the current user and the local machine. Each test runs inside a using
 * block. LicenceProfile saves the three values when it is built, overwrites them, and writes the
 * saved ones back on Dispose, so the registry ends each test as it began. The tests cover the
 * 30-day evaluation count, when the evaluation start is first written, how keys whose signature
 * does not verify are refused both when set and when already stored, and which hive's key wins.
 */
using System;
using System.Text;
using Microsoft.Win32;
using SvgExport;
using Xunit;

namespace AddIn.Tests
{
    public class LicenseTests
    {
        /// <summary>
        /// Worked rows: started 0 days ago leaves 30, at 30 days the count reaches 0, and at 400
        /// days it stays at 0 rather than going negative. IsEvaluation must be true exactly while
        /// days remain.
        /// </summary>
        [Theory]
        [InlineData(0, 30)]
        [InlineData(30, 0)]
        [InlineData(400, 0)]
        public void TheEvaluationCountsWholeDaysLeftAndNeverBelowZero(int startedDaysAgo, int left)
        {
            using (new LicenceProfile(startedDaysAgo))
            {
                Assert.Equal(left, License.GetEvaluationDyasLeft());
                Assert.Equal(left > 0, License.IsEvaluation());
            }
        }

        [Fact]
        public void TheEvaluationStartsTheFirstTimeItIsAsked()
        {
            // A null start deletes EvaluationStart. The first count must then give the full 30
            // days and also write today's date as yyyy-MM-dd to the current user's key.
            using (new LicenceProfile(null))
            {
                Assert.Equal(30, License.GetEvaluationDyasLeft());
                Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), LicenceProfile.Get(Registry.CurrentUser, "EvaluationStart"));
            }
        }

        [Theory]
        [InlineData(null, false)]
        [InlineData("ABCD-EFGH-IJKL-MNOP", false)]
        [InlineData("SvgExport|Jane Doe|Full|2030-01-01", true)]
        public void AKeyWhoseSignatureDoesNotCheckIsRefusedAndNothingIsKept(string text, bool wellFormed)
        {
            // Only the signed-looking row goes through Forged, giving base64 fields, a dot and a
            // base64 signature that does not verify. The null and dash-separated rows are passed
            // as they stand.
            var key = wellFormed ? LicenceProfile.Forged(text) : text;
            using (new LicenceProfile(31))
            {
                // The profile has deleted both License values, so a refused SetLicense must leave
                // GetLicense reading null.
                Assert.False(License.SetLicense(key));
                Assert.Null(License.GetLicense());
                Assert.False(License.IsLicenseValid(key));
            }
        }

        [Fact]
        public void AKeptKeyWhoseSignatureDoesNotCheckCountsForNothing()
        {
            // The forged Community key is written straight into the current user's License value
            // without going through SetLicense, so reading it back must check the signature too.
            using (new LicenceProfile(31, LicenceProfile.Forged("SvgExport|Jane Doe|Community|")))
            {
                Assert.False(License.IsCommunity());
                Assert.False(License.IsLicenseValid(License.GetLicense()));
                Assert.False(License.IsEvaluation());
            }
        }

        /// <summary>
        /// Both set gives the user value, only the machine one set falls back to it, and neither
        /// set gives null.
        /// </summary>
        [Theory]
        [InlineData("user key", "machine key", "user key")]
        [InlineData(null, "machine key", "machine key")]
        [InlineData(null, null, null)]
        public void TheCurrentUsersKeyComesBeforeTheOneForAllUsers(string user, string machine, string kept)
        {
            using (new LicenceProfile(0, user, machine))
                Assert.Equal(kept, License.GetLicense());
        }
    }

    /// <summary>Sets the licence values kept in the registry for one test and puts the old ones back.</summary>
    internal sealed class LicenceProfile : IDisposable
    {
        private const string KeyPath = @"Software\SvgExport";
        /// <summary>
        /// Field initialisers run before the constructor body, so these read the values before they
        /// are overwritten. A missing value is kept as null and is later restored by deleting it.
        /// </summary>
        private readonly string _user = Get(Registry.CurrentUser, "License");
        private readonly string _machine = Get(Registry.LocalMachine, "License");
        private readonly string _start = Get(Registry.CurrentUser, "EvaluationStart");

        /// <param name="startedDaysAgo">null for a profile whose evaluation has not started yet</param>
        public LicenceProfile(int? startedDaysAgo, string userKey = null, string machineKey = null)
        {
            // The start is today minus the given days, e.g. 30 gives the date 30 days back, in the
            // same yyyy-MM-dd form the tests compare against.
            Set(Registry.CurrentUser, "EvaluationStart", startedDaysAgo.HasValue ? DateTime.Today.AddDays(-startedDaysAgo.Value).ToString("yyyy-MM-dd") : null);
            Set(Registry.CurrentUser, "License", userKey);
            Set(Registry.LocalMachine, "License", machineKey);
        }

        public void Dispose()
        {
            Set(Registry.CurrentUser, "EvaluationStart", _start);
            Set(Registry.CurrentUser, "License", _user);
            Set(Registry.LocalMachine, "License", _machine);
        }

        /// <summary>A well-formed key over these fields whose signature is made up.</summary>
        public static string Forged(string fields) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(fields)) + "." + Convert.ToBase64String(new byte[256]);

        /// <summary>
        /// Gives null when the key is absent or the value is not a string.
        /// </summary>
        public static string Get(RegistryKey root, string name)
        {
            using (var key = root.OpenSubKey(KeyPath))
                return key?.GetValue(name) as string;
        }

        private static void Set(RegistryKey root, string name, string value)
        {
            // CreateSubKey opens the key and creates it first if it is missing.
            using (var key = root.CreateSubKey(KeyPath))
            {
                // Null deletes the value, and the false argument keeps DeleteValue from throwing
                // when the value is already gone.
                if (value == null)
                    key.DeleteValue(name, false);
                else
                    key.SetValue(name, value);
            }
        }
    }
}
