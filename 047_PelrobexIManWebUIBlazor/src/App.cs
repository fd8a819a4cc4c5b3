/*
 * Adds a settable Exception property to the App component's partial class.
 */
using System;
using Microsoft.AspNetCore.Components;

namespace Pelrobex.IManWebUI.Blazor
{
    public partial class App : ComponentBase
    {
        protected Exception Exception { get; set; }
    }
}
