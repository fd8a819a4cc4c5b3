#if NET
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Secrets;
using Xunit;

namespace WindowsImplementation.Tests
{
    /// <summary>
    /// The HTTPS certificate every web host loads at start, found in the machine WebHosting store
    /// (off Windows the PFX folder that PELROBEX_CERT_STORE names) by subject and by friendly name.
    /// </summary>
    public class CertificateServiceTests
    {
        [Fact]
        public void LoadCertificateFromWebHostingStore_FindsStoredCertificateByNameAndFriendlyName()
        {
            Environment.SetEnvironmentVariable("PELROBEX_CERT_STORE", Path.Combine(Path.GetTempPath(), "certstore-tests-" + Guid.NewGuid().ToString("N")));
            byte[] pfx = CertificateService.CreateCertificate("testhost", CertificateType.HttpsCertificate);
            var certificate = CertificateService.ConvertStringToCertificate(pfx);
            using (MachineCertificateStore store = MachineCertificateStore.Open("WebHosting", OpenFlags.ReadWrite))
            {
                store.Add(certificate, pfx);
            }

            Assert.Equal(certificate.Thumbprint, CertificateService.LoadCertificateFromWebHostingStore("testhost").Thumbprint);
            Assert.Equal(certificate.Thumbprint, CertificateService.LoadCertificateFromWebHostingStore(null).Thumbprint);
            Assert.Throws<InvalidOperationException>(() => CertificateService.LoadCertificateFromWebHostingStore("otherhost"));
        }
    }
}
#endif
