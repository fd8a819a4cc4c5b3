using System.Collections.Concurrent;
using System.Security.Cryptography.X509Certificates;
using Azure.Core;
using Azure.Identity;
using Pelrobex.Utils.FileSystem.Common;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.OneDrive.Internal;

namespace Pelrobex.Utils.FileSystem.OneDrive
{
    /// <summary>
    /// Where the OneDrive client certificate comes from.
    /// </summary>
    public enum CertSourceKind
    {
        /// <summary>A PFX file on disk.</summary>
        PfxFile = 0,
        /// <summary>The Windows certificate store.</summary>
        WindowsStore = 1,
        /// <summary>An embedded PFX.</summary>
        EmbeddedPfx = 2
    }

    /// <summary>
    /// How the plugin authenticates against Microsoft Graph.
    /// </summary>
    public enum OneDriveAuthMode
    {
        /// <summary>App-only auth via an X.509 client certificate.</summary>
        ClientCertificate = 1
    }
}
