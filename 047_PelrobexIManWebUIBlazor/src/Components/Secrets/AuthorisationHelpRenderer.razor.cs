/*
 * Blazor component code-behind that accepts an optional Message string from its parent.
 */
namespace Pelrobex.IManWebUI.Blazor.Components.Secrets
{
    using Microsoft.AspNetCore.Components;
    using System;

    public partial class AuthoriseMessage : ComponentBase
    {
        private string? message;

        [Parameter]
        public String? Message { get => message; set => message = value; }
    }
}
