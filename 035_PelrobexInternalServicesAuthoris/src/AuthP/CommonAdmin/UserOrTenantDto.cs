namespace Pelrobex.InternalServices.Authorisation.AuthP.CommonAdmin
{
    /// <summary>
    /// A user or a tenant that a role is used on.
    /// </summary>
    public class UserOrTenantDto
    {
    }
}
