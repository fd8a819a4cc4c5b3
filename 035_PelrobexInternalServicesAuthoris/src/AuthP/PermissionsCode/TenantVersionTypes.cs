/*
 * Tiers a tenant can be on; NotSet is the default zero value.
 */
#nullable disable

namespace Pelrobex.InternalServices.Authorisation.AuthP.PermissionsCode;

public enum TenantVersionTypes {
    NotSet,
    Free,
    Pro,
    Enterprise
}
