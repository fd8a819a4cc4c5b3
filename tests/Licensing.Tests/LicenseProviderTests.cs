/*
 * Checks what happens when the licence server refuses a trial, both inside the process and from
 * outside it. Inside, LicenseProvider.Initialise must throw and leave no activation, licence,
 * features or data file. Outside, the InitialiseLicense program must print the same refusal on its
 * standard output. A third test shows that an unactivated LicenseProxy built from null still
 * grants a connector feature while denying the Web API. Both provider runs read the install that
 * TestInstall records in the registry.
 */
using System.Diagnostics;
using System.IO;
using Pelrobex.Utils.Lic;
using Xunit;

namespace Licensing.Tests
{
    /// <summary>
    /// With no key and no serial, Initialise asks the licence server for a trial; the server refuses,
    /// so the install stays unactivated.
    /// </summary>
    public class LicenseProviderTests
    {
        /// <summary>
        /// Both refusal tests use this text. They match it by prefix or containment, so anything
        /// appended after it in the message does not break them.
        /// </summary>
        private const string REFUSAL = "Something went wrong when creating the trial key - The licence server refused the request";

        [Fact]
        public void RefusedTrialLeavesTheInstallUnactivatedAndUnregistered()
        {
            var provider = new LicenseProvider(TestInstall.ConfigurationServices());

            var error = Assert.Throws<PelrobexLicensingException>(() => provider.Initialise());

            Assert.StartsWith(REFUSAL, error.Message);
            Assert.False(provider.IsActivated);
            Assert.Null(provider.License);
            Assert.Empty(provider.Features());
            // The data file path is resolved through the same configuration services, so this
            // checks that the config folder TestInstall created still holds no licence data file.
            Assert.False(File.Exists(LicensingInfoProvider.DataFileLocation(TestInstall.ConfigurationServices())));
        }

        [Fact]
        public void UnactivatedProxyLicensesEveryConnectorButNotTheWebApi()
        {
            var proxy = new LicenseProxy(null);

            Assert.False(proxy.IsActivated);
            Assert.False(proxy.HasWebAPI);
            Assert.True(proxy.HasFeature(SerialNumberFeatures.Sage200UK.ToString()));
        }

        [Fact]
        public void InitialiseLicenseProgramPrintsTheRefusal()
        {
            var start = new ProcessStartInfo(System.Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            start.ArgumentList.Add(Path.Combine(System.AppContext.BaseDirectory, "InitialiseLicense.dll"));
            // Reading RegistryStore runs TestInstall's static setup first. That puts the registry
            // value naming the config folder in place before the child process starts and reads
            // the same store.
            start.Environment["MONO_REGISTRY_PATH"] = TestInstall.RegistryStore;

            using (Process process = Process.Start(start))
            {
                // Output is read to the end before WaitForExit, so a full pipe buffer cannot stall
                // the child while the test waits for it.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                Assert.Contains("An error occurred while initializing the license: " + REFUSAL, output);
            }
        }
    }
}
