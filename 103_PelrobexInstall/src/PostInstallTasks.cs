/*
 * Runs as a setup custom action that prepares and tears down the Pelrobex environment around file
 * installation. On install, Install runs a fixed chain of steps: it creates three message queues
 * and the event log source, fills in default configuration paths, unpacks the .NET 4.5 interop and
 * registers it, unpacks the connectors, re-saves the data service port and restarts services, then
 * calls base.Install. On uninstall, the BeforeUninstall handler deactivates the licence and stops
 * services, and Uninstall then unregisters the interop and removes the queues and the event
 * source. Queue, interop and service-start failures are shown in a message box and swallowed,
 * while failures in the other steps propagate to the caller.
 */
using System;
using System.Windows.Forms;
using System.Configuration.Install;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Pelrobex.Log;
using Pelrobex.Utils;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Security;
using Pelrobex.Utils.Lic;
using Pelrobex.Utils.Files;
using System.Security.AccessControl;

namespace Pelrobex.Install
{
    /// <summary>
    /// Installer to create message queue
    /// </summary>
    [RunInstaller(true)]
    public class PostInstallTasks : Installer
    {
        const WELL_KNOWN_SID_TYPE NETWORK_SVC_SID = WELL_KNOWN_SID_TYPE.WinNetworkServiceSid;
        /// <summary>
        /// The Users group is given Modify rights on the configuration data directory in
        /// SetDefaultValues.
        /// </summary>
        const WELL_KNOWN_SID_TYPE USERS_GROUP_SID = WELL_KNOWN_SID_TYPE.WinUsersSid;
        /// <summary>
        /// Keys looked up in Context.Parameters, which the setup passes in; TARGETDIR is the
        /// install root, and binaries and archives sit in its "bin" subfolder.
        /// </summary>
        private const string TARGETDIR_PARAMETER_ID = "TARGETDIR";
        private const string INSTALL_DIR_SUBFOLDER = "bin";
        private const string EVENT_INSTALL_LOG_NAME = "Application";
        private const string CONFIG_DIR_PARAMETER_ID = "CONFIGDATADIRECTORY";
        private const string DEFAULT_JOB_CONF_PATH = "JobConf";
        private const string DEFAULT_DEBUG_PATH = "Debug";
        private const string DEFAULT_CACHE_PATH = "Cache";
        private const string DOTNET_45_INTEROP_ZIP = "Pelrobex.Data.Interop45.zip";
        private const string DOTNET_45_REG_INTEROP_CMD = "RegisterInterop45.cmd";
        private const string DOTNET_45_UNREG_INTEROP_CMD = "UnRegisterInterop45.cmd";
        private const string DOTNET_45_WEBCONFIG = "Web.config";
        private const string DOTNET_45_CONNECTOR_ZIP = "Connectors.zip";

        private IContainer components;

        /// <summary>
        /// Instantiate the installer
        /// </summary>
        public PostInstallTasks()
        {
            // The BeforeUninstall handler is attached here, so licence deactivation and service
            // stop run when base.Uninstall raises that event, before the interop is unregistered.
            InitializeComponent();
            BeforeUninstall += new InstallEventHandler(PostInstallTasks_BeforeUninstall);
        }

        /// <summary>
        /// Install the Message Queue
        /// </summary>
        /// <param name="stateSaver">State Saver</param>
        public override void Install(IDictionary stateSaver)
        {
            // The order matters: the configuration paths and port are written before
            // StartServices, which needs a usable configuration in order to rebuild the cache and
            // start the services.
            InstallMessageQueue();
            InstallEventLog();
            SetDefaultValues();
            Install45Interop();
            InstallConnectors();
            UpdateDataServiceProtocol();
            StartServices();
            base.Install(stateSaver);
        }

        private void StartServices()
        {
            try
            {
                string dbConnectionString = ConfigurationUtil.DBConnectionStringDotNet();
                // Services start only if a stored connection string exists and decrypts to a
                // non-empty value. On a fresh install with no database configured, this step is
                // skipped without any error.
                if (!string.IsNullOrEmpty(dbConnectionString) &&
                    !string.IsNullOrEmpty(Utils.Encryption.DecryptString(dbConnectionString, string.Empty)))
                {
                    RebuildNHibernateCache();
                    // Only try to start the services if an upgrade is being done - else configuration isn't in place?!?!
                    StopStartServices(true);
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so a failed start does not stop base.Install from
                // running.
                MessageBox.Show(string.Format("Error whilst starting Pelrobex services.\r\n\r\nError - {0}", ex));
            }
        }
        private void SetDefaultValues()
        {
            string commonAppDataDir = Context.Parameters[CONFIG_DIR_PARAMETER_ID];
            // Nothing is set when the configuration directory parameter is missing or the folder
            // does not exist. Each path is written only while it is empty, so an upgrade keeps
            // existing values. For example, a directory of C:\Data with an empty work path gives
            // C:\Data\JobConf.
            if (Directory.Exists(commonAppDataDir))
            {
                // Only set these values if they are not already set !
                if (string.IsNullOrEmpty(ConfigurationUtil.WorkPath()))
                {
                    ConfigurationUtil.SetWorkPath(Path.Combine(commonAppDataDir, DEFAULT_JOB_CONF_PATH));
                }
                if (string.IsNullOrEmpty(ConfigurationUtil.DebugPath()))
                {
                    ConfigurationUtil.SetDebugPath(Path.Combine(commonAppDataDir, DEFAULT_DEBUG_PATH));
                }
                if (string.IsNullOrEmpty(ConfigurationUtil.DataServiceCachePath()))
                {
                    ConfigurationUtil.SetDataServiceCachePath(Path.Combine(commonAppDataDir, DEFAULT_CACHE_PATH));
                }
                // The ACL is added on every install where the directory exists, even when all
                // three paths were already set.
                DirectoryPermissions.AddACL(commonAppDataDir, FileSystemRights.Modify, SecurityIdentity.GetLocalisedNameFromWellKnownSid(USERS_GROUP_SID));
            }
            // Writes back the value that JobConfigPath currently returns.
            ConfigurationUtil.SetJobConfigPath(ConfigurationUtil.JobConfigPath());
            // The port is compared as a string against the resource value; on a match, that same
            // value is written as the data service port.
            if (ConfigurationUtil.IManDataServiceURI().Port.ToString() == Pelrobex.Resources.GlobalResources.SESSION_APP_CONFIG_DATA_SVC_URI_OPT)
            {
                ConfigurationUtil.SetIManDataServicePort(Convert.ToInt32(Pelrobex.Resources.GlobalResources.SESSION_APP_CONFIG_DATA_SVC_URI_OPT));
            }
        }

        private void Install45Interop()
        {
            string installDir = Path.Combine(Context.Parameters[TARGETDIR_PARAMETER_ID], INSTALL_DIR_SUBFOLDER);
            ICompression compressionProvider = CompressionFactory.CreateCompression(CompressionFileType.Zip, new Pelrobex.Utils.FileSystem.Windows.FileSystem());
            // Extracts the interop archive from bin into bin itself.
            compressionProvider.UncompressFile(installDir,
                DOTNET_45_INTEROP_ZIP, installDir,
                string.Empty,
                true, string.Empty);
            // Web.config arrives inside the archive, so it can only be copied after extraction. It
            // is copied up to the install root, overwriting any existing file, and the copy in bin
            // is then deleted.
            File.Copy(Path.Combine(installDir, DOTNET_45_WEBCONFIG),
                Path.Combine(Context.Parameters[TARGETDIR_PARAMETER_ID], DOTNET_45_WEBCONFIG), true);
            File.Delete(Path.Combine(installDir, DOTNET_45_WEBCONFIG));
            RegisterInterop(true);
        }

        private void RegisterInterop(bool register)
        {
            Process exeProcess = new Process();
            try
            {
                string installDir = Path.Combine(Context.Parameters[TARGETDIR_PARAMETER_ID], INSTALL_DIR_SUBFOLDER);
                // The register flag picks the register or unregister script, which runs from bin.
                string regInteropExe = Path.Combine(installDir, register? DOTNET_45_REG_INTEROP_CMD: DOTNET_45_UNREG_INTEROP_CMD);
                // On non-Windows platforms, the method only writes the command it would run and
                // returns without starting a process.
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    // COM registration is Windows only
                    Console.WriteLine("Windows only: would run " + regInteropExe + " to " + (register ? "register" : "unregister") + " the COM interop.");
                    return;
                }
                exeProcess.StartInfo.FileName = regInteropExe;
                exeProcess.StartInfo.WorkingDirectory = installDir;
                // UseShellExecute is false, so the .cmd path is started directly, and WaitForExit
                // blocks until the script finishes.
                exeProcess.StartInfo.UseShellExecute = false;
                exeProcess.Start();
                exeProcess.WaitForExit();
            }
            catch (Exception ex)
            {
                // Errors are reported but not rethrown, so install and uninstall carry on and the
                // user must register or unregister by hand.
                MessageBox.Show(string.Format("Error occured whilst (de)registering DotNet 45 Interop. Run the (de)registration manually.{0}{0}Error - {1}", Environment.NewLine, ex.Message));
            }
        }

        private void InstallConnectors()
        {
            string installDir = Path.Combine(Context.Parameters[TARGETDIR_PARAMETER_ID], INSTALL_DIR_SUBFOLDER);
            string connectorDir = ConfigurationUtil.AddinDirectory;
            ICompression compressionProvider = CompressionFactory.CreateCompression(CompressionFileType.Zip, new Pelrobex.Utils.FileSystem.Windows.FileSystem());
            // Unpacks Connectors.zip from bin into the configured add-in directory. There is no
            // try/catch here, so an exception stops the later Install steps.
            compressionProvider.UncompressFile(installDir,
                DOTNET_45_CONNECTOR_ZIP, connectorDir,
                string.Empty,
                true, string.Empty);
        }

        private void UpdateDataServiceProtocol()
        {
            // Re-saves the port taken from the current data service URI through the setter.
            ConfigurationUtil.SetIManDataServicePort(ConfigurationUtil.IManDataServiceURI().Port);
        }

        /// <summary>
        /// Uninstall the customAction
        /// </summary>
        /// <param name="savedState">State Saver</param>
        public override void Uninstall(IDictionary savedState)
        {
            // base.Uninstall raises BeforeUninstall first, so the licence is deactivated and
            // services stopped before the interop is unregistered and the queues and log source
            // are removed.
            base.Uninstall(savedState);
            RegisterInterop(false); //unregister Interop first
            UninstallMessageQueue();
            UninstallLog();
        }

        private void PostInstallTasks_BeforeUninstall(object sender, InstallEventArgs e)
        {
            // The licence is deactivated before the services are stopped.
            UninstallLicense();
            StopServices();
        }

        private void UninstallLicense()
        {
            LicensingInfoProvider.DeactivateLicense();
        }

        private void StopServices()
        {
            // The app pool is recycled before the Windows services are stopped.
            new IISHelper(IISHelper.IMAN_APP_POOL).RecycleIManAppPool();

            StopStartServices(false);
        }

        private static void StopStartServices(bool startService)
        {
            // The XOR makes the call only when the current state differs from the one requested.
            // For example, a start request with the service stopped gives true^false=true, so the
            // service is started; if it is already running, true^true=false and it is skipped. The
            // three services are handled in this fixed order.
            if (startService ^ WindowsService.IsRunning(Pelrobex.Resources.GlobalResources.SVC_LOG_NAME))
            {
                WindowsService.ChangeServiceStatus(Pelrobex.Resources.GlobalResources.SVC_LOG_NAME, startService, true);
            }
            if (startService ^ WindowsService.IsRunning(Pelrobex.Resources.GlobalResources.SVC_SCHEDULER_NAME))
            {
                WindowsService.ChangeServiceStatus(Pelrobex.Resources.GlobalResources.SVC_SCHEDULER_NAME, startService, true);
            }
            if (startService ^ WindowsService.IsRunning(Pelrobex.Resources.GlobalResources.SVC_DATASERVICE_NAME))
            {
                WindowsService.ChangeServiceStatus(Pelrobex.Resources.GlobalResources.SVC_DATASERVICE_NAME, startService, true);
            }
        }

        private void InstallMessageQueue()
        {
            try
            {
                // If one queue fails to be created, the ones after it are not attempted, because a
                // single catch covers all three.
                LogQueueReceive.CreateQueue(Pelrobex.Resources.GlobalResources.MSMQ_QUEUE_NAME);
                LogQueueReceive.CreateQueue(Pelrobex.Resources.GlobalResources.MSMQ_JOB_VIEW_QUEUE_NAME);
                LogQueueReceive.CreateQueue(Pelrobex.Resources.GlobalResources.MSMQ_SCHEDULER_QUEUE_NAME);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("Error occured whilst creating the log message queues. They will need to be created manually.{0}{0}Error - {1}", Environment.NewLine, ex.Message));
            }
        }

        private void UninstallMessageQueue()
        {
            try
            {
                // As with creation, the first failed deletion skips the remaining queues, and the
                // error is only shown.
                LogQueueReceive.DeleteQueue(Pelrobex.Resources.GlobalResources.MSMQ_QUEUE_NAME);
                LogQueueReceive.DeleteQueue(Pelrobex.Resources.GlobalResources.MSMQ_JOB_VIEW_QUEUE_NAME);
                LogQueueReceive.DeleteQueue(Pelrobex.Resources.GlobalResources.MSMQ_SCHEDULER_QUEUE_NAME);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("Error occured whilst deleting the log message queues. They will need to be deleted manually.{0}{0}Error - {1}", Environment.NewLine, ex.Message));
            }
        }

        private void UninstallLog()
        {
            // The existence check avoids DeleteEventSource throwing when the source is absent.
            if (EventLog.SourceExists(Pelrobex.Resources.GlobalResources.EVENT_LOG_SOURCE_APP_NAME))
            {
                EventLog.DeleteEventSource(Pelrobex.Resources.GlobalResources.EVENT_LOG_SOURCE_APP_NAME);
            }
        }
        private void InstallEventLog()
        {
            // An existing source is deleted and then recreated, so it ends up bound to the
            // Application log. CreateEventSource throws if the source is already registered.
            if (EventLog.SourceExists(Pelrobex.Resources.GlobalResources.EVENT_LOG_SOURCE_APP_NAME))
            {
                EventLog.DeleteEventSource(Pelrobex.Resources.GlobalResources.EVENT_LOG_SOURCE_APP_NAME);
            }
            EventLog.CreateEventSource(Pelrobex.Resources.GlobalResources.EVENT_LOG_SOURCE_APP_NAME, EVENT_INSTALL_LOG_NAME);
        }

        /// <summary>
        /// This runs only from StartServices, before the services are started.
        /// </summary>
        private void RebuildNHibernateCache()
        {
            // Needs to be in situ for the Data Service to work
            FluentConfigurator.RebuildConfiguration();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // components is created in InitializeComponent and released here, only on the managed
            // disposal path.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
