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
    /// Falls back to an empty definition when the key is not cached. Indexing does no range check,
    /// so depth plus offset must stay below the context length or an exception is thrown.
    /// </summary>
    protected LookupKeyDefinitionDto LookupKey1Definition => EditState.Value.CachedLookupKeyDefinition.ContainsKey(EditContext[EditDepth]) ? EditState.Value.CachedLookupKeyDefinition[EditContext[EditDepth]] : new LookupKeyDefinitionDto();
    protected LookupKeyDefinitionDto LookupKey2Definition => EditState.Value.CachedLookupKeyDefinition.ContainsKey(EditContext[EditDepth + 1]) ? EditState.Value.CachedLookupKeyDefinition[EditContext[EditDepth + 1]] : new LookupKeyDefinitionDto();
    protected LookupKeyDefinitionDto LookupKey3Definition => EditState.Value.CachedLookupKeyDefinition.ContainsKey(EditContext[EditDepth + 2]) ? EditState.Value.CachedLookupKeyDefinition[EditContext[EditDepth + 2]] : new LookupKeyDefinitionDto();
    protected LookupKeyDefinitionDto LookupKey4Definition => EditState.Value.CachedLookupKeyDefinition.ContainsKey(EditContext[EditDepth + 3]) ? EditState.Value.CachedLookupKeyDefinition[EditContext[EditDepth + 3]] : new LookupKeyDefinitionDto();
    protected LookupKeyDefinitionDto LookupKey5Definition => EditState.Value.CachedLookupKeyDefinition.ContainsKey(EditContext[EditDepth + 4]) ? EditState.Value.CachedLookupKeyDefinition[EditContext[EditDepth + 4]] : new LookupKeyDefinitionDto();
    /// <summary>
    /// Needs EditDepth + 5 below the context length, which means at least six entries from the
    /// current depth onward.
    /// </summary>
    protected LookupKeyDefinitionDto LookupKey6Definition => EditState.Value.CachedLookupKeyDefinition.ContainsKey(EditContext[EditDepth + 5]) ? EditState.Value.CachedLookupKeyDefinition[EditContext[EditDepth + 5]] : new LookupKeyDefinitionDto();
}
