namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;

using Pelrobex.Data.Model.Lookups;

public partial class EditControl
{
    [Parameter]
    public int KeyId { get; set; }

    [Parameter]
    public LookupKeyDto LookupKey { get; set; }

    [Parameter]
    public LookupKeyDefinitionDto LookupKeyDefinition { get; set; }

    /// <summary>
    /// No setter and no initializer is shown, so these stay null unless assigned in the
    /// constructor.
    /// </summary>
    protected Dictionary<string, object> ComponentParameters { get; }

    protected System.Type ComponentType { get; }
}
