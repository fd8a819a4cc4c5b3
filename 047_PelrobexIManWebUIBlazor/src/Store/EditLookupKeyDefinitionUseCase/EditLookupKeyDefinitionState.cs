/*
 * Fluxor feature state for lookup key definition editing, with init-only properties so reducers
 * change it only through with-expressions. Those copies are shallow, so untouched lists stay
 * shared between old and new states. Collections default to empty lists, so the state has no null
 * lists until a with-expression sets one.
 */
using Fluxor;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store.EditLookupKeyDefinitionUseCase;

[FeatureState]
public record EditLookupKeyDefinitionState
{
    public static readonly EditLookupKeyDefinitionState Empty = new ();
    
    //  True if we are loading data
    public bool                                  IsLoading                 { get; init; }
    public bool                                  IsSaving                  { get; init; }
    
    /// <summary>
    /// Defaults to 0.
    /// </summary>
    public int                                   AddKeyId                  { get; init; } = default;
    public IEnumerable<LookupKeyDefinitionDto>          EntryDefinitions          { get; init; } = new List<LookupKeyDefinitionDto>();
    /// <summary>
    /// Grows by Id-based merging as next-key results arrive.
    /// </summary>
    public List<LookupKeyDefinitionDto>          LookupKeyDefinitions      { get; init; } = new List<LookupKeyDefinitionDto>();
    /// <summary>
    /// Ordered root to deepest; the save effect chains this list into parent links.
    /// </summary>
    public List<LookupKeyDefinitionDto>          EditLookupKeyDefinitions  { get; init; } = new List<LookupKeyDefinitionDto>();
    public IEnumerable<string>                   DistinctKeys              { get; init; } = new List<string>();
}
