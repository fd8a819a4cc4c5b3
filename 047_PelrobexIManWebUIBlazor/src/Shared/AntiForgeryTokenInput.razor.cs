/*
 * Fetches a token from a JavaScript function once, when the component initializes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Shared
{
    public partial class AntiForgeryTokenInput : ComponentBase
    {
        private string token;

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The token stays null until this call returns.
            token = await JSRuntime.InvokeAsync<string>("Pelrobex.AntiForgery.getToken");
        }
    }
}
