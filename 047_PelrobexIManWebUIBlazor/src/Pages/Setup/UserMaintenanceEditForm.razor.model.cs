/*
 * Role choice for the edit form, holding the role name in both properties.
 */
namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public class RoleItem
    {
        public string Value { get; set; } = string.Empty;
        public string Text { get; set; } = string.Empty;
    }
}
