using System;
using Azure.Identity;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
    /// <summary>
    /// Builds the Azure Identity credential and the Graph drive target for a OneDrive file system.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Only <see cref="OneDriveAuthMode.ClientCertificate"/> is supported: a <see cref="ClientCertificateCredential"/> whose client assertion is the certificate described in the options.
    /// </para>
    /// <para>
    /// The drive target maps onto <c>/drives/{id}</c>, <c>/sites/{siteId}/drive</c> or <c>/users/{upn}/drive</c>. Credentials come from an Azure Identity credential, never a bare token string, so tokens are acquired on demand from the credential.
    /// </para>
    /// </remarks>
    public static class OneDriveClientBuilder
    {
        private const string DEFAULT_GRAPH_BASE_URL = "https://graph.microsoft.com/v1.0";

        /// <summary>
        /// Builds the <see cref="OneDriveGraphContext"/> for a given option set.
        /// </summary>
        public static OneDriveGraphContext Build(OneDriveOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            if (options.AuthMode != OneDriveAuthMode.ClientCertificate)
            {
                throw new ArgumentOutOfRangeException(nameof(options), options.AuthMode, "Unsupported OneDrive auth mode.");
            }

            if (string.IsNullOrWhiteSpace(options.TenantId) || string.IsNullOrWhiteSpace(options.ClientId))
            {
                throw new ArgumentException("TenantId and ClientId are required for OneDrive client-certificate auth.", nameof(options));
            }

            if (options.Certificate == null)
            {
                throw new ArgumentException("A Certificate is required for OneDrive client-certificate auth.", nameof(options));
            }

            System.Security.Cryptography.X509Certificates.X509Certificate2 certificate = options.Certificate.Load();
            // The certificate is handed to the credential and not disposed here; it must live as
            // long as the credential.
            ClientCertificateCredential credential = new ClientCertificateCredential(options.TenantId, options.ClientId, certificate);
            // Trailing slashes are trimmed so concatenation with a path that starts with '/' does
            // not produce "//".
            string graphBaseUrl = string.IsNullOrWhiteSpace(options.GraphBaseUrl) ? DEFAULT_GRAPH_BASE_URL : options.GraphBaseUrl.TrimEnd('/');

            return new OneDriveGraphContext(credential, graphBaseUrl, ResolveDriveResourcePath(options));
        }

        /// <summary>
        /// Resolves the Graph drive resource path the configured drive target points at.
        /// </summary>
        public static string ResolveDriveResourcePath(OneDriveOptions options)
        {
            // Precedence is DriveId, then SiteId, then UserPrincipalName; the first non-blank one
            // wins and the others are ignored.
            if (!string.IsNullOrWhiteSpace(options.DriveId))
            {
                // Values are appended unescaped, so they must already be valid in a URL path.
                return "/drives/" + options.DriveId;
            }

            if (!string.IsNullOrWhiteSpace(options.SiteId))
            {
                return "/sites/" + options.SiteId + "/drive";
            }

            if (!string.IsNullOrWhiteSpace(options.UserPrincipalName))
            {
                return "/users/" + options.UserPrincipalName + "/drive";
            }

            throw new ArgumentException("A drive target is required: set DriveId, UserPrincipalName, or SiteId.", nameof(options));
        }
    }
}
