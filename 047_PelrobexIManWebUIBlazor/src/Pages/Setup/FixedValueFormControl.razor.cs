using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Model;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public class FixedValueFormControl : ComponentBase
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
    /// The child form receives KeyId under the parameter name "DescriptionKeyId".
    /// </summary>
    protected Dictionary<string, object> ComponentParameters => new Dictionary<string, object> { { "DescriptionKeyId", KeyId } };
    /// <summary>
    /// This type is rendered dynamically together with ComponentParameters.
    /// </summary>
    protected System.Type ComponentType => typeof(FormEditControlPageForm);
}
