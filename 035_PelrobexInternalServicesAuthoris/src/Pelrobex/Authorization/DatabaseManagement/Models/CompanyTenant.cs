using Pelrobex.AuthPermissions.BaseCode.CommonCode;

namespace Pelrobex.Authorization.DatabaseManagement.Models;

/// <summary>
/// The application's row for a tenant: its name and the DataKey that filters its data.
/// </summary>
public class CompanyTenant : IDataKeyFilterReadWrite
{
    public int CompanyTenantId { get; set; }

    public string DataKey { get; set; }

    public int AuthPTenantId { get; set; }

    public string CompanyName { get; set; }
}
