using System;
using System.IO;
using Microsoft.Win32;
using Pelrobex.Resources;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;

namespace Licensing.Tests
{
    /// <summary>
    /// A fresh install: the registry names an empty config folder, as the installer leaves it.
    /// </summary>
    internal static class TestInstall
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "licensing-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly string RegistryStore = Path.Combine(Root, "registry");
        public static readonly string ConfigDir = Path.Combine(Root, "Config");

        static TestInstall()
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", RegistryStore);
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}",
                GlobalResources.RegKey_Config_Path, ConfigDir, RegistryValueKind.String);
            Directory.CreateDirectory(ConfigDir);
        }

        /// <summary>The configuration the programs build (063, 091 through its host).</summary>
        public static ConfigurationServices ConfigurationServices()
        {
            return new ConfigurationServices(new FileSystem(), new WindowsConfigurationProvider());
        }
    }
}
