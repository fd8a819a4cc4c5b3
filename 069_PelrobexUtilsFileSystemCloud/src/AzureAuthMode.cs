/*
 * Selects which of two credential kinds is used when building Azure clients.
 */
namespace Pelrobex.Utils.FileSystem.Cloud;

public enum AzureAuthMode
{
    AccountKey,
    ClientCertificate
}
