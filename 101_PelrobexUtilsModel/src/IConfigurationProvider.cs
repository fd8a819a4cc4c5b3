/*
 * Declares the settings a host reads: directories and paths, a connection string, service URIs,
 * trace switches and file explorer permissions, plus lookups of named settings. Several paths,
 * URIs and the certificate name have setters, so callers may change them after construction, while
 * the directory properties and switches are read-only.
 */
using System;

namespace Pelrobex.Utils.Model {
    public interface IConfigurationProvider {
        string HttpsCertificateName { get; set; }
        bool IsHttpsCertificateNameExist { get; }
        string AddinDirectory { get; }
        string AssemblyLoadDirectory { get; }
        string BaseConfigurationDirectory { get; }
        string ConfigDirectory { get; }
        string EnginePath { get; }
        string DataServiceCachePath { get; set; }
        string JobConfigPath { get; set; }
        string WorkPath { get; set; }
        string DebugPath { get; set; }
        string DBConnectionStringDotNet { get; set; }
        Uri IManDataServiceURI { get; set; }
        Uri DataServiceURI { get; set; }
        /// <summary>
        /// Takes the same kind of string key as HasConfigSetting below.
        /// </summary>
        string ConfigurationSetting(string config);
        /// <summary>
        /// Both URI builders take only a port and return a string, while DataServiceURI and
        /// IManDataServiceURI are typed as Uri.
        /// </summary>
        string CreateDataServiceURI(int port);
        string CreateDataServiceAPIURI(int port);
        bool HasConfigSetting(string config);
        IDatabaseDriverProvider DatabaseDriverProvider { get; }
        /// <summary>
        /// Five read-only trace switches follow, one per service, with no setters here.
        /// </summary>
        bool IsDataServiceTrace { get; }
        bool IsLogServiceTrace { get; }
        bool IsIntegrationServiceTrace { get; }
        bool IsYarpServiceTrace { get; }
        bool IsAuthServiceTrace { get; }
        /// <summary>
        /// What the file explorer lets its users do besides browsing; each is off unless the
        /// configuration turns it on.
        /// </summary>
        bool IsFileExplorerUploadEnabled { get; }
        bool IsFileExplorerDownloadEnabled { get; }
        bool IsFileExplorerDeleteEnabled { get; }
        bool IsFileExplorerParentNavigationEnabled { get; }
    }
}
