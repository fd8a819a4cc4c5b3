/*
 * Read-only tenant contract exposing a numeric Id, Name and FileSystemTenantId.
 */
namespace Pelrobex.Tenancy.Model
{
    public interface ITenantInfo
    {
        int Id { get; }
        string Name { get; }
        string FileSystemTenantId { get; }
        
    }

}
