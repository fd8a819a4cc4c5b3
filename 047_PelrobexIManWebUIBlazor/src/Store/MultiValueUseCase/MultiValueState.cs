using Fluxor;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store.MultiValueUseCase;

/// <summary>
/// The static list is shared by every subclass and instance, not held per state object.
/// </summary>
public class MVState
{
	protected static List<LookupMultiKeyDto> Records { get; set; } = null!;
}
    
[FeatureState]
public class MultiValueState
{
	/// <summary>
	/// Fluxor needs a parameterless constructor to build the initial feature state.
	/// </summary>
	public static readonly MultiValueState Empty = new MultiValueState();

	/// <summary>
	/// Getter-only properties can only be set in a constructor, so these flags never change after
	/// creation.
	/// </summary>
	public bool IsLoading { get; }
	public bool IsSaving { get; }
	/// <summary>
	/// The list starts empty, so readers may enumerate it without a null check.
	/// </summary>
	public List<LookupMultiKeyDto> MultiKeys { get; } = [];
}
