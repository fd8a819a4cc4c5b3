using System.Collections.Generic;
// ReSharper disable UnusedAutoPropertyAccessor.Global
// ReSharper disable once CheckNamespace
namespace Pelrobex.InternalServices.Authorisation.AuthP.CommonAdmin
{
    /// <summary>
    /// This is used for roles that don't have tenants
    /// </summary>
    public class RoleDeleteConfirmDto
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
        /// holds list of users that role is used on
        /// </summary>
        public List<EmailAndUserNameDto> AuthUsers { get; set; }
    }
}
