namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;

using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Pages.Setup.ValidationControls;

public partial class EditControl
{
    [Parameter]
    public int KeyId { get; set; }

    [Parameter]
    public LookupKeyDto LookupKey { get; set; }

    [Parameter]
    public LookupKeyDefinitionDto LookupKeyDefinition { get; set; }

    /// <summary>
    /// The column's editor gets the key, its column and definition; the key given first, as ValueFormControl takes
    /// KeyId and the definition from it. An exact key is held in KeyNMin, the column a Simple match reads.
    /// </summary>
    protected Dictionary<string, object> ComponentParameters => new Dictionary<string, object>
    {
        { nameof(LookupKey), LookupKey }, { nameof(KeyId), KeyId }, { nameof(LookupKeyDefinition), LookupKeyDefinition },
        { nameof(ControlValueType), ControlValueType.Minimum }
    };

    /// <summary>
    /// The editor of the column's key type: a min/max pair for a range, a multi-key set for a multi-key, one value for any other key.
    /// </summary>
    protected System.Type ComponentType => LookupKeyDefinition?.LookupKeyType switch
    {
        LookupKeyType.Range or LookupKeyType.EditLookupRange or LookupKeyType.Edit2LookupRange => typeof(RangeValueFormControl),
        LookupKeyType.MultiKey or LookupKeyType.MultiSelectKey or LookupKeyType.MultiValueLookup => typeof(MultiValuePicklistFormControl),
        _ => typeof(FixedValueFormControl)
    };
}
