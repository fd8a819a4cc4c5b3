using System;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using Xunit;

namespace WindowsImplementation.Tests
{
    /// <summary>
    /// The registry key names the config folder; the options file in it is read and written through
    /// WindowsConfigurationProvider, as every host does at start.
    /// </summary>
    public class WindowsConfigurationProviderTests
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "winimpl-tests-" + Guid.NewGuid().ToString("N"));
        private static readonly string ConfigDir = Path.Combine(Root, "Config");
        private static readonly string EngineDir = Path.Combine(Root, "Engine");
        private static readonly string ConfigFile = Path.Combine(ConfigDir, GlobalResources.Application_Config_Xml);

        static WindowsConfigurationProviderTests()
        {
            // Mono's own variable for the machine store; the stand-in honours it too.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            string key = $@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}";
            Registry.SetValue(key, GlobalResources.RegKey_Config_Path, ConfigDir, RegistryValueKind.String);
            Registry.SetValue(key, GlobalResources.RegKey_Engine_Directory, EngineDir, RegistryValueKind.String);
            Directory.CreateDirectory(ConfigDir);
        }

        private static void WriteConfig(string body)
        {
            File.WriteAllText(ConfigFile, "<CONFIG>" + body + "</CONFIG>");
        }

        private static string StoredOption(string name)
        {
            var document = new XmlDocument();
            document.Load(ConfigFile);
            return document.SelectSingleNode($"/CONFIG/OPTIONS/OPTION[@name='{name}']/@value")?.Value;
        }

        [Fact]
        public void ReadsPathsFromTheRegistryAndOptionsFromTheFileItNames()
        {
            WriteConfig("<OPTIONS><OPTION name=\"DB_NET\" value=\"Server=127.0.0.1;Database=IMan\" /><OPTION name=\"DSTRACE\" value=\"True\" /></OPTIONS>");
            var provider = new WindowsConfigurationProvider();

            Assert.Equal(ConfigDir, provider.ConfigDirectory);
            Assert.Equal(EngineDir, provider.EnginePath);
            Assert.Equal(Path.Combine(Root, "Addins"), provider.AddinDirectory);
            Assert.Equal("Server=127.0.0.1;Database=IMan", provider.DBConnectionStringDotNet);
            Assert.True(provider.IsDataServiceTrace);
        }

        [Fact]
        public void WritesNewAndExistingOptionsIntoTheFile()
        {
            WriteConfig("<OPTIONS><OPTION name=\"DB_NET\" value=\"old\" /></OPTIONS>");
            var provider = new WindowsConfigurationProvider();

            provider.WorkPath = "/srv/iman/work";
            provider.DBConnectionStringDotNet = "new";

            Assert.Equal("/srv/iman/work", StoredOption(GlobalResources.SESSION_APP_CONFIG_WRK_PATH_OPT));
            Assert.Equal("new", new WindowsConfigurationProvider().DBConnectionStringDotNet);
        }

        [Fact]
        public void MissingOptionThrowsOrReadsAsUnset()
        {
            WriteConfig("<OPTIONS />");
            var provider = new WindowsConfigurationProvider();

            Assert.Throws<MissingConfigSettingException>(() => provider.DebugPath);
            Assert.False(provider.IsLogServiceTrace);
            Assert.Null(provider.HttpsCertificateName);
            Assert.Equal(string.Empty, provider.AssemblyLoadDirectory);
        }

        [Fact]
        public void DataServiceUriFallsBackToTheDefaultPortAndStoresIt()
        {
            WriteConfig("<OPTIONS />");
            var provider = new WindowsConfigurationProvider();

            Assert.Equal(new Uri($"net.tcp://localhost:8996/{GlobalResources.SVC_DATASERVICE_URI_REL_PATH}/"), provider.IManDataServiceURI);
            Assert.Equal($"net.tcp://localhost:8996/{GlobalResources.SVC_DATASERVICE_URI_REL_PATH}/", StoredOption(GlobalResources.SESSION_APP_CONFIG_DATA_SVC_URI_OPT));
        }

        [Fact]
        public void DataServiceApiUriFallsBackToTheDefaultPortAndKeepsTheNetTcpPort()
        {
            WriteConfig($"<OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DATA_SVC_URI_OPT}\" value=\"net.tcp://localhost:9100/{GlobalResources.SVC_DATASERVICE_URI_REL_PATH}/\" /></OPTIONS>");
            var provider = new WindowsConfigurationProvider();

            Assert.Equal(8996, provider.DataServiceURI.Port);
            Assert.Equal(provider.CreateDataServiceAPIURI(8996), StoredOption(GlobalResources.SESSION_APP_CONFIG_DATA_API_URI));
            Assert.Equal(9100, provider.IManDataServiceURI.Port);
        }

        [Fact]
        public void WriteIsRefusedWhenTheFileHasNoOptionsNode()
        {
            WriteConfig("<OTHER />");
            var provider = new WindowsConfigurationProvider();

            Assert.Throws<MissingConfigSettingException>(() => provider.WorkPath = "/srv/iman/work");
            Assert.Equal("<CONFIG><OTHER /></CONFIG>", File.ReadAllText(ConfigFile));
        }

#if NET
        [Fact]
        public void EventLogEntryFallsBackToTheErrorLogInTheDebugPathOffWindows()
        {
            string debugDir = Path.Combine(Root, "Debug");
            Directory.CreateDirectory(debugDir);
            WriteConfig($"<OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DBG_PATH_OPT}\" value=\"{debugDir}\" /></OPTIONS>");
            var services = new ConfigurationServices(new Pelrobex.Utils.FileSystem.Windows.FileSystem(), new WindowsConfigurationProvider());

            new EventLogWriter(services).WriteErrorToEventLog("scheduler stopped: database unreachable", false);

            Assert.Contains("scheduler stopped: database unreachable", File.ReadAllText(Path.Combine(debugDir, GlobalResources.ERRLOG_LOG_FILE)));
        }
#endif
    }
}
