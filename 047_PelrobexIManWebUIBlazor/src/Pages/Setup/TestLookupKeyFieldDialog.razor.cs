/*
 * Routable test page whose code-behind only holds an optional lookup table field.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    [Route("/test/lookup-field-edit")]
    public partial class LookupTestPage : ComponentBase
    {
        private LookupTableFieldDto _lookupField;

        /// <summary>
        /// Nullable, so the markup must handle no field yet.
        /// </summary>
        private LookupTableFieldDto? TestField { get; set; }
    }
}
