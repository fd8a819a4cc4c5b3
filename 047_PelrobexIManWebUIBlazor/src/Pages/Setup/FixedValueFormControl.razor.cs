using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Model;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class FixedValueFormControl : ComponentBase
{
    [Parameter]
    public int KeyId
    {
        get;
        set;
    }

    [Parameter]
    public ControlValueType ControlValueType
    {
        get;
        set;
    }

    [Parameter]
    public LookupKeyDto LookupKey
    {
        get;
        set;
    }

    [Parameter]
    public LookupKeyDefinitionDto LookupKeyDefinition
    {
        get;
        set;
    }

    /// <summary>
    /// The child form receives the key first, as it takes KeyId and the definition from it, then KeyId and the
    /// definition of this column; the one value is the key's minimum unless the maximum is asked for.
    /// </summary>
    protected Dictionary<string, object> ComponentParameters => new Dictionary<string, object>
    {
        { nameof(LookupKey), LookupKey }, { nameof(ValueFormControl.KeyId), KeyId }, { nameof(LookupKeyDefinition), LookupKeyDefinition },
        { nameof(ValueFormControl.IsMinKey), ControlValueType != ControlValueType.Maximum }
    };
    /// <summary>
    /// This type is rendered dynamically together with ComponentParameters.
    /// </summary>
    protected System.Type ComponentType => typeof(ValueFormControl);
}
