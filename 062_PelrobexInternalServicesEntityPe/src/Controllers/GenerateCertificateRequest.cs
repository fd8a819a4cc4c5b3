/*
 * Data-only request and response shapes for certificate generation: four string inputs in, a
 * Base64 PFX and a PEM certificate out.
 */
namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

public class GenerateCertificateRequest
{
    public string SubjectName { get; set; }
    public string Password { get; set; }
    public string FileSystemId { get; set; }
    public string Provider { get; set; }
}

public class GenerateCertificateResponse
{
    public string PfxBase64 { get; set; }
    public string PublicCertificatePem { get; set; }
}
