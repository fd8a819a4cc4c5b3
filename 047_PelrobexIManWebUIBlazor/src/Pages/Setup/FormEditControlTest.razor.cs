/*
 * A catch-all route renders this page for any path no other route matches, and puts the path into
 * pageRoute.
 */
using Microsoft.AspNetCore.Components;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    [Route("/{*pageRoute}")]
    public partial class FormEditControlTest : ComponentBase
    {
        [Inject]
        protected NavigationManager NavigationManager
        {
            get;
            set;
        }

        [Parameter]
        public string pageRoute
        {
            get;
            set;
        }

    }
}
