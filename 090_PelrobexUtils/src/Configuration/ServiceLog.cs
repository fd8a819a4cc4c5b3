using Pelrobex.Resources;

namespace Pelrobex.Utils.Configuration
{
    /// <summary>
    /// A class to perform security changes on a Service account. 
    /// This configuration is to be called and executed using an Installer class
    /// </summary>
    class ServiceLog : ServiceData
    {
        /// <summary>
        /// Service name
        /// </summary>
        protected override string ServiceName
        {
            // The only difference from the ServiceData base.
            get { return GlobalResources.SVC_LOG_NAME; }
        }
    }
}
