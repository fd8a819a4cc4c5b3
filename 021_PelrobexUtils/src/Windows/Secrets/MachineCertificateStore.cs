// Stand-in for the local machine certificate stores (WebHosting, My) off Windows: .NET there opens
// only Root and CertificateAuthority under LocalMachine. Windows keeps X509Store; elsewhere, for .NET and
// Mono alike (one store for both runtimes), a store is the folder <root>/<storeName> of password-less PFX files,
// root being $PELROBEX_CERT_STORE, else /etc/pelrobex/certs. A certificate's friendly name is the
// friendlyName attribute of its PFX (openssl pkcs12 -name, or CertificateService.CreateCertificate).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Pkcs;

namespace Pelrobex.Utils.Windows.Secrets
{
    public sealed class MachineCertificateStore : IDisposable
    {
        private readonly X509Store _store;
        private readonly string _folder;
        private readonly Dictionary<string, string> _friendlyNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private X509Certificate2Collection _certificates;

        private MachineCertificateStore(string storeName)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                string root = Environment.GetEnvironmentVariable("PELROBEX_CERT_STORE") ?? "/etc/pelrobex/certs";
                _folder = Path.Combine(root, storeName);
                return;
            }
            _store = new X509Store(storeName, StoreLocation.LocalMachine);
        }

        public static MachineCertificateStore Open(string storeName, OpenFlags flags)
        {
            var store = new MachineCertificateStore(storeName);
            if (store._store != null)
                store._store.Open(flags);
            else if ((flags & OpenFlags.ReadWrite) != 0)
                Directory.CreateDirectory(store._folder);
            return store;
        }

        public X509Certificate2Collection Certificates
        {
            get
            {
                if (_store != null)
                    return _store.Certificates;
                if (_certificates == null)
                {
                    _certificates = new X509Certificate2Collection();
                    if (Directory.Exists(_folder))
                    {
                        foreach (string file in Directory.GetFiles(_folder, "*.pfx"))
                        {
                            byte[] pfx = File.ReadAllBytes(file);
                            var certificate = new X509Certificate2(pfx, String.Empty, X509KeyStorageFlags.Exportable);
                            _certificates.Add(certificate);
                            _friendlyNames[certificate.Thumbprint] = ReadFriendlyName(pfx);
                        }
                    }
                }
                return _certificates;
            }
        }

        /// <summary>
        /// The certificate's friendly name: off Windows, the one its PFX carries.
        /// </summary>
        public string FriendlyName(X509Certificate2 certificate)
        {
            if (_store != null)
                return certificate.FriendlyName;
            _ = Certificates;
            return _friendlyNames.TryGetValue(certificate.Thumbprint, out string name) ? name : String.Empty;
        }

        /// <summary>
        /// Adds the certificate with its private key; off Windows the PFX it was loaded from, when
        /// given, is kept as it is, so that its friendly name stays.
        /// </summary>
        public void Add(X509Certificate2 certificate, byte[] pfx = null)
        {
            if (_store != null)
            {
                _store.Add(certificate);
                return;
            }
            File.WriteAllBytes(Path.Combine(_folder, certificate.Thumbprint + ".pfx"), pfx ?? ExportWithKey(certificate));
            _certificates = null;
        }

        public void RemoveRange(X509Certificate2Collection certificates)
        {
            if (_store != null)
            {
                _store.RemoveRange(certificates);
                return;
            }
            var thumbprints = new HashSet<string>(certificates.Cast<X509Certificate2>().Select(c => c.Thumbprint), StringComparer.OrdinalIgnoreCase);
            foreach (string file in Directory.Exists(_folder) ? Directory.GetFiles(_folder, "*.pfx") : new string[0])
            {
                using (var certificate = new X509Certificate2(File.ReadAllBytes(file), String.Empty))
                {
                    if (thumbprints.Contains(certificate.Thumbprint))
                        File.Delete(file);
                }
            }
            _certificates = null;
        }

        public void Dispose()
        {
            _store?.Dispose();
        }

        /// <summary>
        /// The certificate and its private key as password-less PFX bytes. Mono's export leaves the key out, so
        /// there the PFX is written with BouncyCastle, its friendly name being the thumbprint.
        /// </summary>
        private static byte[] ExportWithKey(X509Certificate2 certificate)
        {
            byte[] exported = certificate.Export(X509ContentType.Pfx, String.Empty);
            if (!certificate.HasPrivateKey || new X509Certificate2(exported, String.Empty).HasPrivateKey)
                return exported;
            using (System.Security.Cryptography.RSA rsa = certificate.GetRSAPrivateKey())
            {
                var store = new Pkcs12StoreBuilder().Build();
                store.SetKeyEntry(certificate.Thumbprint, new AsymmetricKeyEntry(Org.BouncyCastle.Security.PrivateKeyFactory.CreateKey(RsaPrivateKeyCodec.ToPkcs8(rsa))),
                    new[] { new X509CertificateEntry(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(certificate.RawData)) });
                using (var stream = new MemoryStream())
                {
                    store.Save(stream, new char[0], new Org.BouncyCastle.Security.SecureRandom());
                    return stream.ToArray();
                }
            }
        }

        private static string ReadFriendlyName(byte[] pfx)
        {
            var store = new Pkcs12StoreBuilder().Build();
            using (var stream = new MemoryStream(pfx))
                store.Load(stream, new char[0]);
            string alias = store.Aliases.Cast<string>().FirstOrDefault(store.IsKeyEntry);
            return (alias != null ? store.GetKey(alias)[PkcsObjectIdentifiers.Pkcs9AtFriendlyName]?.ToString() : null) ?? String.Empty;
        }
    }
}
