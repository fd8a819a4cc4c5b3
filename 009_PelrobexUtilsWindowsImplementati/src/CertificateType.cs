namespace Pelrobex.Utils.Model
{
    /// <summary>
    /// What a certificate made by CertificateService is for; it decides the key usages it carries.
    /// </summary>
    public enum CertificateType
    {
        SigningCertificate,
        EncryptionCertificate,
        HttpsCertificate
    }
}
