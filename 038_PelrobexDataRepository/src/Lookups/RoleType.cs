/*
 * Role categories numbered from 1, so the default zero value matches no member.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    public enum RoleType
    {
        Security = 1,
        Lookup = 2,
        Admin = 3
    }
}
