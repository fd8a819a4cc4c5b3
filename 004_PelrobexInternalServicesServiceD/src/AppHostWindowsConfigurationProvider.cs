/*
 * Supplies fixed configuration for runs under an app host: a connection string given at
 * construction, hard-coded directory paths, a fixed certificate name and disabled file-explorer
 * actions. Every other member throws NotSupportedException, so code using this provider can only
 * rely on those values; touching any other member fails at that access, not at construction.
 */
using System;

namespace Pelrobex.InternalServices.ServiceDefaults
{
    public class AppHostWindowsConfigurationProvider: Pelrobex.Utils.Model.IConfigurationProvider
    {
        #region Constants

        const string DATASERVICE_URI_FMT = @"net.tcp://localhost:{0}/{1}/";
        const string DATASERVICE_API_URI_FMT = @"http://localhost:{0}/";
        const string CONFIG_FILE_XML_OUTER_NODE = "CONFIG";
        const string CONFIG_ASSEMBLY = "ASSEMBLYLOAD";
        const string PATH_ADDINS = "Addins";

        #endregion

        private string _dbConString;

        /// <summary>
        /// The value is kept exactly as passed, including null or empty; it is only transformed
        /// when read through DBConnectionStringDotNet.
        /// </summary>
        public AppHostWindowsConfigurationProvider(string dbConstring)
        {
            _dbConString = dbConstring;
        }

        /// <summary>
        /// The getter returns the connection string passed through
        /// Pelrobex.Utils.Encryption.EncryptString, so callers receive the encrypted form while the
        /// setter stores whatever value it is given.
        /// </summary>
        public string DBConnectionStringDotNet
        {
            get { return Pelrobex.Utils.Encryption.EncryptString(_dbConString); }
            set { _dbConString = value; }
        }


        /// <summary>
        /// These directory properties return constant absolute Windows paths and ignore any
        /// configuration, so moving the files means changing the code here.
        /// </summary>
        public string AddinDirectory => @"C:\temp\IMAN\Addins";


        public string AssemblyLoadDirectory => @"C:\IMANCloud_V01\IMAN\iman\Pelrobex.Data.Interop\bin\x86\Release";

        public string BaseConfigurationDirectory => @"C:\temp\IMAN";


        public string ConfigDirectory => @"C:\temp\IMAN\Config";

        public string EnginePath => @"C:\IManProject\iman\Pelrobex.Data.Interop\bin\x86\Release";

        /// <summary>
        /// These members throw NotSupportedException on both get and set, so even assigning a value
        /// fails.
        /// </summary>
        public string DataServiceCachePath { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public string JobConfigPath { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public string WorkPath { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public string DebugPath { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }

        public Uri IManDataServiceURI { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public Uri DataServiceURI { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public Utils.Model.IDatabaseDriverProvider DatabaseDriverProvider => throw new NotSupportedException();

        /// <summary>
        /// The getter always returns the same constant whatever is assigned, and
        /// IsHttpsCertificateNameExist reports true to match it.
        /// </summary>
        public string HttpsCertificateName { 
            get => "httpCertName";
            set => value = "httpCertName"; }
        public bool IsHttpsCertificateNameExist { get => true; }

        /// <summary>
        /// Each trace flag throws instead of returning false, so callers must not read them as
        /// optional switches.
        /// </summary>
        public bool IsDataServiceTrace => throw new NotSupportedException();

        public bool IsLogServiceTrace => throw new NotSupportedException();

        public bool IsIntegrationServiceTrace => throw new NotSupportedException();

        public bool IsYarpServiceTrace => throw new NotSupportedException();

        public bool IsAuthServiceTrace => throw new NotSupportedException();

        /// <summary>
        /// No configuration file stands behind this provider, so the file explorer only browses.
        /// </summary>
        public bool IsFileExplorerUploadEnabled => false;

        /// <summary>
        /// Download, delete and parent navigation are also fixed to false, and there is no setter
        /// to turn them on.
        /// </summary>
        public bool IsFileExplorerDownloadEnabled => false;

        public bool IsFileExplorerDeleteEnabled => false;

        public bool IsFileExplorerParentNavigationEnabled => false;
                

        /// <summary>
        /// All four methods throw, so HasConfigSetting cannot be used to probe for a key before
        /// calling ConfigurationSetting, and neither URI builder fills the format constants above.
        /// </summary>
        public string ConfigurationSetting(string config)
        {
            throw new NotSupportedException();
        }

        public string CreateDataServiceAPIURI(int port)
        {
            throw new NotSupportedException();
        }

        public string CreateDataServiceURI(int port)
        {
            throw new NotSupportedException();
        }

        public bool HasConfigSetting(string config)
        {
            throw new NotSupportedException();
        }
    }

}
