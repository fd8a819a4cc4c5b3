using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Store.EditUseCase;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class FormEditParentControl : FluxorComponent
{
    [Inject]
    protected IState<EditState> EditState
    {
        get;
        set;
    }

    [Inject]
    private IDispatcher Dispatcher
    {
        get;
        set;
    }

    [Parameter]
    public int EditDepth
    {
        get;
        set;
    }

    [Parameter]
    public bool Visible
    {
        get;
        set;
    }

    /// <summary>
    /// The edit context path from the store. Each depth indexes one entry in it.
    /// </summary>
    protected string[] EditContext => EditState.Value.EditContext;

    public bool IsLookupControl
    {
        get;
        set;
    }

    /// <summary>
    /// Hidden once EditDepth passes the last index, for example depth 3 with a context of length 3.
    /// </summary>
    public string Visibilty => EditDepth > EditContext.Length - 1 ? "none" : "block";

    /// <summary>
    /// Key column n as the engine's TieredLookup (102) reads it: one key column a tier of the definition chain, the
    /// lookup's entry first, then one a selected value, so the key tier's first definition is column Context.Length + 2.
    /// An empty definition where the key tier has none.
    /// </summary>
    private LookupKeyDefinitionDto KeyColumn(int n) => EditState.Value.KeyDefinitions.ElementAtOrDefault(n - EditState.Value.Context.Length - 2) ?? new LookupKeyDefinitionDto();

    protected LookupKeyDefinitionDto LookupKey1Definition => KeyColumn(1);
    protected LookupKeyDefinitionDto LookupKey2Definition => KeyColumn(2);
    protected LookupKeyDefinitionDto LookupKey3Definition => KeyColumn(3);
    protected LookupKeyDefinitionDto LookupKey4Definition => KeyColumn(4);
    protected LookupKeyDefinitionDto LookupKey5Definition => KeyColumn(5);
    protected LookupKeyDefinitionDto LookupKey6Definition => KeyColumn(6);
}
