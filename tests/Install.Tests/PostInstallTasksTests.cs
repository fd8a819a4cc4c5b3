// 103's installer action as installutil runs it (an InstallContext holding the MSI's TARGETDIR and CONFIGDATADIRECTORY):
// install, then uninstall, on a machine whose registry (MONO_REGISTRY_PATH) names a config folder and whose message queues
// are the MSMQ stand-in's folders (MSMQ_QUEUE_ROOT). The install folder holds the interop and connector zips the MSI lays down.
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using Pelrobex.Install;
using Pelrobex.Resources;
using Xunit;

namespace Install.Tests
{
    public sealed class PostInstallTasksTests : IDisposable
    {
        // Mono's InstallContext lower-cases the values it parses, so the folders are named in lower case.
        private readonly string _root = Path.Combine(Path.GetTempPath(), "install-" + Guid.NewGuid().ToString("N"));

        private static void Zip(string file, params string[] entries)
        {
            using (ZipFile zip = ZipFile.Create(file))
            {
                zip.BeginUpdate();
                foreach (string entry in entries)
                {
                    string source = Path.GetTempFileName();
                    File.WriteAllText(source, entry);
                    zip.Add(source, entry);
                }
                zip.CommitUpdate();
            }
        }

        private string Queue(string path) => Path.Combine(_root, "msmq", "private$", path.Substring(path.LastIndexOf('\\') + 1).ToLowerInvariant());

        [Fact]
        public void InstallCreatesTheQueuesSettingsAndFilesAndUninstallRemovesTheQueues()
        {
            string config = Directory.CreateDirectory(Path.Combine(_root, "Config")).FullName;
            string data = Directory.CreateDirectory(Path.Combine(_root, "data")).FullName;
            string target = Directory.CreateDirectory(Path.Combine(_root, "program")).FullName;
            string bin = Directory.CreateDirectory(Path.Combine(target, "bin")).FullName;
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_root, "registry"));
            Environment.SetEnvironmentVariable("MSMQ_QUEUE_ROOT", Path.Combine(_root, "msmq"));
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, config, RegistryValueKind.String);
            // A first install: the options are laid down empty, and no database is configured yet.
            File.WriteAllText(Path.Combine(config, GlobalResources.Application_Config_Xml),
                "<CONFIG><OPTIONS><OPTION name=\"WRK_PATH\" value=\"\" /><OPTION name=\"DBG_PATH\" value=\"\" /><OPTION name=\"DATA_SVC_CACHE_PATH\" value=\"\" /><OPTION name=\"DB_NET\" value=\"\" /></OPTIONS></CONFIG>");
            Zip(Path.Combine(bin, "Pelrobex.Data.Interop45.zip"), "Web.config", "RegisterInterop45.cmd", "UnRegisterInterop45.cmd");
            Zip(Path.Combine(bin, "Connectors.zip"), "Pelrobex.Connectors.Sample.dll");

            var installer = new PostInstallTasks { Context = new InstallContext(null, new[] { "TARGETDIR=" + target, "CONFIGDATADIRECTORY=" + data }) };
            var state = new Hashtable();
            installer.Install(state);

            Assert.True(Directory.Exists(Queue(GlobalResources.MSMQ_QUEUE_NAME)));
            Assert.True(Directory.Exists(Queue(GlobalResources.MSMQ_SCHEDULER_QUEUE_NAME)));
            string settings = File.ReadAllText(Path.Combine(config, GlobalResources.Application_Config_Xml));
            Assert.Contains(Path.Combine(data, "JobConf"), settings);
            Assert.Contains(Path.Combine(data, "Cache"), settings);
            Assert.True(File.Exists(Path.Combine(target, "Web.config")));
            Assert.False(File.Exists(Path.Combine(bin, "Web.config")));
            Assert.True(File.Exists(Path.Combine(_root, "Addins", "Pelrobex.Connectors.Sample.dll")));

            installer.Uninstall(state);

            Assert.False(Directory.Exists(Queue(GlobalResources.MSMQ_QUEUE_NAME)));
            Assert.False(Directory.Exists(Queue(GlobalResources.MSMQ_JOB_VIEW_QUEUE_NAME)));
        }

        public void Dispose() => Directory.Delete(_root, true);
    }
}
