/*
 * Validates a custom connector license in design or run mode, and encrypts activation strings.
 */
namespace Pelrobex.Connectors;

public interface ICustomConnectorLicenseProvider
{
    void Validate(CustomConnectorLicense license,bool isDesigning);
    string EncryptActivation(string activation);
}
