/*
 * Holds one tenant's values, all set by the constructor and read-only outside the class.
 */
namespace Pelrobex.Tenancy.Model
{
    public class TenantInfo : ITenantInfo
    {
        public TenantInfo(int tenantId, string name, string fileSystemTenantId) { Id = tenantId; Name = name; FileSystemTenantId = fileSystemTenantId; }
        public int Id { get; private set; }
        public string Name { get; private set; }
        /// <summary>
        /// Getter-only: unlike Id and Name, it cannot change after construction.
        /// </summary>
        public string FileSystemTenantId { get; }
    }

}
