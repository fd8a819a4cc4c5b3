/*
 * Loads an IHostingCertificate without arguments, so the implementation decides where it comes
 * from.
 */
namespace Pelrobex.Utils.Model {
    public interface IHostingCertificateServiceFactory {
        IHostingCertificate LoadCertificate();
    }
}
