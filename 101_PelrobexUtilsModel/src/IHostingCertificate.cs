/*
 * Pairs an X509Certificate2 with a host name string, both read-only.
 */
using System.Security.Cryptography.X509Certificates;

namespace Pelrobex.Utils.Model {
    public interface IHostingCertificate {
        X509Certificate2 Certificate { get; }
        string HostName { get; }
    }
}
