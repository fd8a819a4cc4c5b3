/*
 * Loads an X509 certificate that must carry a private key, from one of three sources picked by
 * Kind: a PFX file on disk, base64-encoded PFX bytes, or the personal store looked up by
 * thumbprint. Load dispatches on Kind, and each loader first checks its own required property and
 * throws ArgumentException when it is blank. A certificate without a private key throws
 * InvalidOperationException. Password is shared by both PFX forms, and only the store lookup reads
 * StoreLocation, which defaults to CurrentUser.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace Pelrobex.Utils.FileSystem.Aws;

public class AwsCertificateSource
{
    public CertSourceKind Kind { get; set; }
    public string? PfxPath { get; set; }
    public string? Password { get; set; }
    public string? Thumbprint { get; set; }
    public string? PfxBase64 { get; set; }
    public StoreLocation StoreLocation { get; set; } = StoreLocation.CurrentUser;

    /// <summary>
    /// Any Kind value outside the three listed throws ArgumentOutOfRangeException, so a new source
    /// kind needs its own arm here.
    /// </summary>
    public X509Certificate2 Load() => Kind switch
    {
        CertSourceKind.PfxFile       => LoadFromPfx(),
        CertSourceKind.WindowsStore  => LoadFromWindowsStore(),
        CertSourceKind.EmbeddedPfx   => LoadFromEmbeddedPfx(),
        _ => throw new ArgumentOutOfRangeException(nameof(Kind), Kind, "Unsupported certificate source kind.")
    };

    private X509Certificate2 LoadFromPfx()
    {
        if (string.IsNullOrWhiteSpace(PfxPath))
            throw new ArgumentException("PfxPath is required when Kind is PfxFile.", nameof(PfxPath));

        var cert = new X509Certificate2(PfxPath, Password);
        if (!cert.HasPrivateKey)
            throw new InvalidOperationException($"The certificate at '{PfxPath}' does not contain a private key.");
        return cert;
    }

    /// <summary>
    /// Only the embedded PFX load passes these flags; the file and store paths use the constructor
    /// defaults.
    /// </summary>
    private const X509KeyStorageFlags EphemeralKeySet = (X509KeyStorageFlags)0x20;

    private X509Certificate2 LoadFromEmbeddedPfx()
    {
        if (string.IsNullOrWhiteSpace(PfxBase64))
            throw new ArgumentException("PfxBase64 is required when Kind is EmbeddedPfx.", nameof(PfxBase64));

        byte[] pfxBytes;
        // A decoding failure is rethrown as ArgumentException naming PfxBase64, with the
        // FormatException kept as the inner exception.
        try { pfxBytes = Convert.FromBase64String(PfxBase64); }
        catch (FormatException ex) { throw new ArgumentException("PfxBase64 is not valid base64.", nameof(PfxBase64), ex); }

        var cert = new X509Certificate2(pfxBytes, Password, EphemeralKeySet);
        if (!cert.HasPrivateKey)
            throw new InvalidOperationException("The embedded PFX does not contain a private key.");
        return cert;
    }

    private X509Certificate2 LoadFromWindowsStore()
    {
        // A thumbprint written as "ab:cd 12" normalizes to "ABCD12" below, since both colons and
        // spaces are removed.
        if (string.IsNullOrWhiteSpace(Thumbprint))
            throw new ArgumentException("Thumbprint is required when Kind is WindowsStore.", nameof(Thumbprint));

        // Windows shows thumbprints as space-separated pairs with mixed case;
        // FindByThumbprint expects a continuous uppercase hex string.
        string normalized = Thumbprint.Replace(" ", string.Empty).Replace(":", string.Empty).ToUpperInvariant();

        // Only the My store at StoreLocation is searched, so a certificate in another store name
        // is not found.
        var store = new X509Store(StoreName.My, StoreLocation);
        try
        {
            store.Open(OpenFlags.ReadOnly);
            // validOnly false means expired or untrusted certificates still match.
            var matches = store.Certificates.Find(X509FindType.FindByThumbprint, normalized, validOnly: false);
            if (matches.Count == 0)
                throw new InvalidOperationException($"No certificate with thumbprint '{normalized}' found in {StoreLocation}/My.");

            // When several certificates match, the first one returned is used.
            var cert = matches[0];
            if (!cert.HasPrivateKey)
                throw new InvalidOperationException($"The certificate with thumbprint '{normalized}' has no accessible private key.");

            return cert;
        }
        finally
        {
            // The store is closed whether the lookup returns or throws.
            store.Close();
        }
    }
}
