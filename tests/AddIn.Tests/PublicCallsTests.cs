/*
 * Exercises small public helpers: Uuid's name-based ids and machine id lookup, Win32.IsInDomain,
 * and how publish options take their starting values from the saved Settings. Dispose resets
 * Settings.Default so values written by one test do not reach the next.
 */
using System;
using GenerateVisioSvg;
using Microsoft.Win32;
using Xunit;
using Settings = GenerateVisioSvg.Properties.Settings;

namespace AddIn.Tests
{
    public class PublicCallsTests : IDisposable
    {
        /// <summary>
        /// The namespace under which the names below are hashed.
        /// </summary>
        private static readonly Guid DnsNamespace = new Guid("6ba7b810-9dad-11d1-80b4-00c04fd430c8");

        public void Dispose() => Settings.Default.Reset();

        [Fact]
        public void NewUuidHashesTheUtf16NameIntoAVersion5Uuid()
        {
            // Computed independently: SHA-1 of the namespace bytes and the UTF-16LE name, version 5, RFC 4122 variant.
            var id = Uuid.NewUuid(DnsNamespace, "example.com");

            Assert.Equal(new Guid("22a2ff56-8b32-51f1-9aed-61254ebae77f"), id);
            // Character 14 of the dashed form is the version digit. Character 19 is the first hex
            // digit of the variant byte, which must be 8, 9, a or b.
            Assert.Equal('5', id.ToString()[14]);
            Assert.Contains(id.ToString()[19], "89ab");
            // The same inputs give the same id, and a different name gives a different one.
            Assert.Equal(id, Uuid.NewUuid(DnsNamespace, "example.com"));
            Assert.NotEqual(id, Uuid.NewUuid(DnsNamespace, "example.org"));
        }

        [Fact]
        public void GetWindowsIdReadsTheMachineGuidOrGivesTheDefault()
        {
            const string path = @"SOFTWARE\Microsoft\Cryptography";
            // On a 64-bit system the 64-bit view is opened, so the test edits the MachineGuid a
            // 64-bit reader sees. Otherwise 0 selects RegistryView.Default.
            using (var hive = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : 0))
            {
                var saved = hive.OpenSubKey(path)?.GetValue("MachineGuid");
                try
                {
                    hive.DeleteSubKeyTree(path, false);
                    // With the key gone, the fallback is returned. With the key present but no
                    // MachineGuid value, the result is the empty string, not the fallback.
                    Assert.Equal("none", Uuid.GetWindowsId("none"));

                    using (var key = hive.CreateSubKey(path))
                    {
                        Assert.Equal(string.Empty, Uuid.GetWindowsId("none"));
                        key.SetValue("MachineGuid", "0f8fad5b-d9cb-469f-a165-70867728950e");
                    }
                    Assert.Equal("0f8fad5b-d9cb-469f-a165-70867728950e", Uuid.GetWindowsId("none"));
                }
                finally
                {
                    hive.DeleteSubKeyTree(path, false);
                    // The saved MachineGuid is written back only if one existed before the test.
                    if (saved != null) using (var key = hive.CreateSubKey(path)) key.SetValue("MachineGuid", saved);
                }
            }
        }

        [Fact]
        public void IsInDomainIsFalseOnAWorkgroupMachine()
        {
            Assert.False(Win32.IsInDomain());
            // The second call must give the same answer as the first.
            Assert.False(Win32.IsInDomain());
        }

        [Fact]
        public void PublishOptionsStartFromTheSavedSettings()
        {
            // After a reset, the options start from the default settings: the Personal folder and
            // an empty repository name.
            Settings.Default.Reset();
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), new DiskPublishOptions().BasePath);
            Assert.Equal(string.Empty, new GitHubPublishOptions().GitHubRepositoryName);

            // Options built after these assignments carry the new values, so each new options
            // object reads Settings when it is made.
            Settings.Default.LastDiskFolder = "/srv/pages";
            Settings.Default.GitHubRepository = "owner/repo";
            Assert.Equal("/srv/pages", new DiskPublishOptions().BasePath);
            Assert.Equal("owner/repo", new GitHubPublishOptions().GitHubRepositoryName);
        }
    }
}
