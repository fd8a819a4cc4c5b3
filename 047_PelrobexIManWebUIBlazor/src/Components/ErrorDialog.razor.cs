/*
 * Shows an error dialog with a fixed title whenever the Exception parameter is non-null.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Components
{
    public partial class ErrorDialog
    {
        private Exception _ex;

        [Parameter]
        public Exception Exception { get; set; } = null;

        public string Title
        {
            get
            {
                return "Whoops! Something is not right";
            }
        }

        protected bool IsVisible
        {
            get
            {
                return Exception != null;
            }
        }

        protected override async Task OnInitializedAsync()
        {
            // Resets Exception at initialization, so IsVisible is false at that point.
            Exception = null;
            await Task.CompletedTask;
        }
    }
}
