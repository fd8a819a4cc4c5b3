/*
 * Partial component class that receives a LookupKeyDto as a parameter. It declares a public
 * definition field and get-only ComponentType and ComponentParameters properties, and none of them
 * are assigned here.
 */
using Pelrobex.Data.Model.Instances;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Pelrobex.Data.Model;
using Pelrobex.Data.Model.Lookups;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Calendars;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Text.Json;
using Syncfusion.Blazor.Buttons;
using Pelrobex.Experimental.Data.Services;
using Pelrobex.IManWebUI.Blazor.Pages.Setup;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class ValueControl : ComponentBase
{
    [Parameter] public LookupKeyDto LookupKey { get; set; } = default!;
    private LookupKeyDto? _lookupKey = default!;
    public LookupKeyDefinitionDto LookupKeyDefinition = default!;

    /// <summary>
    /// Get-only with no initializer here, so unless a constructor assigns it, it reads as null.
    /// </summary>
    protected Dictionary<string, object> ComponentParameters { get; }

    protected Type ComponentType { get; }
}
