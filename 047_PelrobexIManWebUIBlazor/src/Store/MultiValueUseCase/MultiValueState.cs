/*
 * MVState holds a protected static record list shared by every derived type. MultiValueState is a
 * Fluxor feature state whose MultiKeys starts as a new empty list, and Empty is one shared default
 * instance.
 */
using Fluxor;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store.MultiValueUseCase;

public class MVState
{
	protected static List<LookupMultiKeyDto> Records { get; set; } = null!;
}
    
[FeatureState]
public record MultiValueState
{
	public static readonly MultiValueState Empty = new MultiValueState();

	public bool IsLoading { get; init; }
	public bool IsSaving { get; }
	public List<LookupMultiKeyDto> MultiKeys { get; init; } = [];
}
