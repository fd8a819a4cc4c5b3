/*
 * Turns the host name of the hosting certificate into https base URLs for each service by pairing
 * it with the fixed ports in WebConstants.
 */
using Pelrobex.Utils.Model;
namespace Pelrobex.Authorization.OpenIdDict.Utils
{
    public class ServiceUrlBuilder
    {
        private readonly IHostingCertificateServiceFactory _certificateServiceFactory;

        private string _hostName { get; }
        public ServiceUrlBuilder(IHostingCertificateServiceFactory certificateServiceFactory)
        {
            _certificateServiceFactory = certificateServiceFactory;
            // The certificate is loaded once, here, and a null factory throws
            // NullReferenceException. The properties below reuse the stored host name and do not
            // reload it.
            _hostName = _certificateServiceFactory.LoadCertificate().HostName;
        }

        public string IManIISWebUIUrl { get => $"https://{_hostName}:{WebConstants.IManIISWebUIPort}/"; }
        public string AuthorizationServiceUrl { get => $"https://{_hostName}:{WebConstants.AuthorizationServicePort}/"; }
        public string YarpServiceUrl { get => $"https://{_hostName}:{WebConstants.YarpServicePortHttp}/"; }
        /// <summary>
        /// Uses the same port as YarpServiceUrl but ends in login, with no trailing slash.
        /// </summary>
        public string YarpServiceLoginUrl { get => $"https://{_hostName}:{WebConstants.YarpServicePortHttp}/login"; }
        public string DataServiceUrl { get => $"https://{_hostName}:{WebConstants.DataServicePort}/"; }
        public string EntityCheckServiceUrl { get => $"https://{_hostName}:{WebConstants.EntityCheckServicePort}/"; }
        public string EntityPersistenceServiceUrl { get => $"https://{_hostName}:{WebConstants.EntityPersistenceServicePort}/"; }
        public string MetaDataServiceUrl { get => $"https://{_hostName}:{WebConstants.MetaDataServicePort}/"; }
        public string IntegrationServiceUrl { get => $"https://{_hostName}:{WebConstants.IntegrationServicePort}/"; }
        public string OAuthBffServiceUrl { get => $"https://{_hostName}:{WebConstants.OAuthBffServicePort}/"; }
        public string LoggingServiceUrl { get => $"https://{_hostName}:{WebConstants.LoggingServicePort}/"; }
        public string AuditLogServiceUrl { get => $"https://{_hostName}:{WebConstants.AuditLogServicePort}/"; }
        public string ChatOrchestratorServiceUrl { get => $"https://{_hostName}:{WebConstants.ChatOrchestratorServicePort}/"; }
    }
}
