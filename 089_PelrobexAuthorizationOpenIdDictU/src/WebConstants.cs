/*
 * Fixed port numbers for each local service, read by ServiceUrlBuilder to form https URLs, along
 * with a certificate friendly name.
 */
namespace Pelrobex.Authorization.OpenIdDict.Utils
{
    public static class WebConstants
    {
        public static readonly string CertificateFriendlyName = "PelrobexHttpsCertificate";
        /// <summary>
        /// These are static readonly rather than const, so other assemblies read the values at run
        /// time instead of compiling in a copy.
        /// </summary>
        public static readonly int AuthorizationServicePort = 44390;
        public static readonly int YarpServicePortHttp = 44303;
        public static readonly int IManIISWebUIPort = 44304;
        public static readonly int DataServicePort = 7297;
        public static readonly int EntityCheckServicePort = 7119;
        public static readonly int EntityPersistenceServicePort = 7044;
        public static readonly int MetaDataServicePort = 5031;
        public static readonly int IntegrationServicePort = 7167;
        public static readonly int OAuthBffServicePort = 7093;
        public static readonly int LoggingServicePort = 7086;
        public static readonly int AuditLogServicePort = 7250;
        public static readonly int ChatOrchestratorServicePort = 7170;
        public static readonly int FileOperationsServicePort = 7064;
    }
}
