using Azure.Core;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
    /// <summary>
    /// The authenticated OneDrive target: the credential used to acquire Graph tokens plus the Graph endpoint and the drive resource path the factory resolved for the configured drive target.
    /// </summary>
    public sealed class OneDriveGraphContext
    {
        /// <summary>
        /// App-only token requests use the ".default" scope, which grants the permissions consented
        /// for the application.
        /// </summary>
        public const string GRAPH_DEFAULT_SCOPE = "https://graph.microsoft.com/.default";

        public OneDriveGraphContext(TokenCredential credential, string graphBaseUrl, string driveResourcePath)
        {
            Credential = credential;
            GraphBaseUrl = graphBaseUrl;
            DriveResourcePath = driveResourcePath;
        }

        /// <summary>The Azure Identity credential emitting app-only Graph tokens.</summary>
        public TokenCredential Credential { get; }

        /// <summary>The Graph API base URL, e.g. <c>https://graph.microsoft.com/v1.0</c>.</summary>
        public string GraphBaseUrl { get; }

        /// <summary>The resolved drive resource path, e.g. <c>/users/alice@contoso.com/drive</c>.</summary>
        public string DriveResourcePath { get; }

        /// <summary>
        /// Appends a drive item address to the Graph base URL and the resolved drive resource path to form the full Graph request URL.
        /// </summary>
        public string Url(string driveItemAddress)
        {
            // Plain concatenation: base has no trailing slash, path starts with '/', so
            // driveItemAddress must start with '/' or ':', e.g. "/root/children".
            return GraphBaseUrl + DriveResourcePath + driveItemAddress;
        }
    }
}
