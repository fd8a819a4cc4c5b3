using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using System.Security.Cryptography.X509Certificates;

namespace Pelrobex.Utils.Windows.Implementation
{
    public class CertificateServiceFactory : IHostingCertificateServiceFactory
    {
        private readonly IConfigurationProvider _configurationProvider;
        public CertificateServiceFactory(IConfigurationProvider configurationProvider)
        {
            _configurationProvider = configurationProvider;
        }
        public IHostingCertificate LoadCertificate()
        {
                // A null or empty certificate name from configuration is passed straight through
                // to the store lookup.
                return new WindowsCertificate(CertificateService.LoadCertificateFromWebHostingStore(_configurationProvider.HttpsCertificateName));
        }
    }
    public class WindowsCertificate : IHostingCertificate
    {
        private readonly X509Certificate2 _x509Certificate;
        public WindowsCertificate(X509Certificate2 x509Certificate)
        {
            _x509Certificate = x509Certificate;
        }
        public X509Certificate2 Certificate
        {
            get
            {
                return _x509Certificate;
            }
        }

        /// <summary>
        /// Returns the DNS name from the subject, not the issuer, because the second argument is
        /// false.
        /// </summary>
        public string HostName
        {
            get
            {
                return _x509Certificate.GetNameInfo(X509NameType.DnsName, false);
            }
        }
    }

}
