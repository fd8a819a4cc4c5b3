using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store.EditUseCase;

/// <summary>
/// The rest of EditState (was missing): the tiered lookup whose function text the tiered lookups page shows.
/// </summary>
public partial class EditState
{
	/// <summary>
	/// The tiered lookup being edited: its entry definition (LookupId, name in LookupValue, the first tier's key
	/// name); null until a tiered lookup is initialised.
	/// </summary>
	public LookupKeyDefinitionDto LookupTable => EntryDefinition;
}
