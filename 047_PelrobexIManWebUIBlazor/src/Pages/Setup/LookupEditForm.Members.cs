// Members of LookupEditForm that its rendering calls and the file does not hold: the lookup table list of the
// "IMan Lookup Table" drop-down, the parameter lists as the form opens, and the first render's connection parameters.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Utils;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.DropDowns;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class LookupEditForm
{
    /// <summary>The drop-down's items: the lookup tables (LookupTableDataManager), by id.</summary>
    private RenderFragment LookupTableDropdownContent => builder =>
    {
        builder.OpenComponent<SfDataManager>(0);
        builder.AddComponentParameter(1, "AdaptorInstance", typeof(LookupTableDataManager));
        builder.AddComponentParameter(2, "Adaptor", Adaptors.CustomAdaptor);
        builder.CloseComponent();
        builder.OpenComponent<DropDownListFieldSettings>(3);
        builder.AddComponentParameter(4, "Value", nameof(LookupTableDto.LookupId));
        builder.AddComponentParameter(5, "Text", nameof(LookupTableDto.Description));
        builder.CloseComponent();
    };

    /// <summary>The where clause's parameters as stored; the connection parameters come with the first render.</summary>
    protected override void OnParametersSet()
    {
        _expandoParameters ??= ExpandoStringParser.TokenizeExpandoString(Lookup.SqlWhere ?? string.Empty) ?? new List<ExpandoParameter>();
        _connectionParameters ??= new List<ExpandoParameter>();
    }

    private async Task OnAfterRenderAsyncCallback(bool firstRender)
    {
        if (firstRender)
        {
            await RefreshConnectionParameters();
            StateHasChanged();
        }
    }
}
