using System.Collections.Generic;
// ReSharper disable UnusedAutoPropertyAccessor.Global

namespace Pelrobex.InternalServices.Authorisation.AuthP.CommonAdmin
{
    /// <summary>
    /// This is a specialist DTO
    /// </summary>
    public class MultiTenantRoleDeleteConfirmDto
    {
        /// <summary>
        /// Name of the role to be deleted
        /// </summary>
        public string RoleName { get; set; }

        /// <summary>
        /// The role has been delete.
        /// The HTML Form must also have an asp-validation-for="ConfirmDelete" but it is invisible
        /// </summary>
        public string ConfirmDelete { get; set; }

        /// <summary>
        /// holds list of users and tenants role is used on
        /// </summary>
        public List<UserOrTenantDto> UsedBy { get; set; }
    }
}
