using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Utils.Windows.Secrets;
using System;
using System.IO;
using System.Linq;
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

    /// <summary>
    /// Makes the server's self-signed certificates and finds the HTTPS one. The HTTPS certificate
    /// lives in the local machine WebHosting store; the auth certificates are kept as PFX bytes in
    /// SYSOPTS. Certificates are built with BouncyCastle so that Mono makes them too.
    /// </summary>
    public static class CertificateService
    {
        private const string WEB_HOSTING_STORE = "WebHosting";
        /// <summary>
        /// The HTTPS certificate looked for when the configuration names none (as CertificatePermission).
        /// </summary>
        private const string HTTPS_FRIENDLY_NAME = "PelrobexHttpsCertificate";
        private const int KEY_LENGTH = 2048;
        private const int VALID_YEARS = 5;

        /// <summary>
        /// The certificate with a private key whose subject holds certificateName, or, with no name,
        /// the one with the HTTPS friendly name; throws when there is none.
        /// </summary>
        public static X509Certificate2 LoadCertificateFromWebHostingStore(string certificateName, string storeName = null, bool validOnly = false)
        {
            using (MachineCertificateStore store = MachineCertificateStore.Open(storeName ?? WEB_HOSTING_STORE, OpenFlags.ReadOnly))
            {
                var candidates = String.IsNullOrEmpty(certificateName)
                    ? store.Certificates.Cast<X509Certificate2>().Where(c => store.FriendlyName(c) == HTTPS_FRIENDLY_NAME)
                    : store.Certificates.Find(X509FindType.FindBySubjectName, certificateName, validOnly).Cast<X509Certificate2>();
                return candidates.FirstOrDefault(c => c.HasPrivateKey)
                    ?? throw new InvalidOperationException($"No certificate '{certificateName ?? HTTPS_FRIENDLY_NAME}' with a private key is in the {storeName ?? WEB_HOSTING_STORE} store.");
            }
        }

        /// <summary>
        /// A new self-signed certificate for subjectName with its private key, as password-less PFX bytes.
        /// </summary>
        public static byte[] CreateCertificate(string subjectName, CertificateType certificateType)
        {
            var random = new SecureRandom();
            var keyGenerator = new RsaKeyPairGenerator();
            keyGenerator.Init(new KeyGenerationParameters(random, KEY_LENGTH));
            AsymmetricCipherKeyPair keys = keyGenerator.GenerateKeyPair();

            var name = new X509Name("CN=" + subjectName);
            var generator = new X509V3CertificateGenerator();
            generator.SetSerialNumber(new BigInteger(64, random).Add(BigInteger.One));
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(DateTime.UtcNow.AddYears(VALID_YEARS));
            generator.SetPublicKey(keys.Public);
            switch (certificateType)
            {
                case CertificateType.SigningCertificate:
                    generator.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature));
                    break;
                case CertificateType.EncryptionCertificate:
                    generator.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.KeyEncipherment));
                    break;
                default:
                    generator.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature | KeyUsage.KeyEncipherment));
                    generator.AddExtension(X509Extensions.ExtendedKeyUsage, false, new ExtendedKeyUsage(KeyPurposeID.id_kp_serverAuth));
                    generator.AddExtension(X509Extensions.SubjectAlternativeName, false, new GeneralNames(new GeneralName(GeneralName.DnsName, subjectName)));
                    break;
            }
            Org.BouncyCastle.X509.X509Certificate certificate = generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private, random));

            // The PFX alias becomes the certificate's friendly name when Windows imports it.
            Pkcs12Store pfx = new Pkcs12StoreBuilder().Build();
            string alias = certificateType == CertificateType.HttpsCertificate ? HTTPS_FRIENDLY_NAME : subjectName;
            pfx.SetKeyEntry(alias, new AsymmetricKeyEntry(keys.Private), new[] { new X509CertificateEntry(certificate) });
            using (var stream = new MemoryStream())
            {
                pfx.Save(stream, new char[0], random);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Loads a certificate kept as the PFX bytes CreateCertificate made, with its private key.
        /// </summary>
        public static X509Certificate2 ConvertStringToCertificate(byte[] certificate)
        {
            return new X509Certificate2(certificate, String.Empty, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable);
        }

        /// <summary>
        /// Creates the certificate, adds it to the local machine WebHosting store and binds it to the
        /// IIS site of applicationPool on the IMan port.
        /// </summary>
        public static bool CreateAndStoreCertificateInStore(string certificateName, CertificateType certificateType, string applicationPool)
        {
            byte[] pfx = CreateCertificate(certificateName, certificateType);
            var certificate = new X509Certificate2(pfx, String.Empty,
                X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable);
            using (MachineCertificateStore store = MachineCertificateStore.Open(WEB_HOSTING_STORE, OpenFlags.ReadWrite))
            {
                store.Add(certificate, pfx);
            }
            IISHelper.BindCertificateToSite(certificateName, certificate, applicationPool, WEB_HOSTING_STORE);
            return true;
        }

        /// <summary>
        /// Removes the certificate with this thumbprint from storeName (the WebHosting store when empty)
        /// of the local machine, or of the current user when localMachine is false.
        /// </summary>
        public static void DeleteCertificateFromStore(string thumbprint, string storeName, bool localMachine)
        {
            string name = String.IsNullOrEmpty(storeName) ? WEB_HOSTING_STORE : storeName;
            if (localMachine)
            {
                using (MachineCertificateStore machineStore = MachineCertificateStore.Open(name, OpenFlags.ReadWrite))
                    machineStore.RemoveRange(machineStore.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false));
                return;
            }
            using (X509Store store = new X509Store(name, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.RemoveRange(store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false));
            }
        }

        /// <summary>
        /// Adds the PFX's certificate with its private key to the local machine Personal store and returns it.
        /// </summary>
        public static X509Certificate2 ImportPfxIntoPersonalStore(byte[] pfx, string password)
        {
            var certificate = new X509Certificate2(pfx, password,
                X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable);
            using (MachineCertificateStore store = MachineCertificateStore.Open(nameof(StoreName.My), OpenFlags.ReadWrite))
            {
                store.Add(certificate);
            }
            return certificate;
        }
    }
}
