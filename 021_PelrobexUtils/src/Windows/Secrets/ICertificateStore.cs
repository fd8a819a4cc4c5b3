/*
 * Contract for finding, adding and removing certificates, with lookup and removal keyed by
 * thumbprint.
 */
using System.Security.Cryptography.X509Certificates;


namespace Pelrobex.Utils.Windows.Secrets
{
    public interface ICertificateStore
    {
        X509Certificate2 Find(string thumbprint);
        void Add(X509Certificate2 certificate);
        bool Remove(string thumbprint);
    }
}
