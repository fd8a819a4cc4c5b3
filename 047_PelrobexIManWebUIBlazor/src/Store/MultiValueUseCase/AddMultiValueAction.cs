/*
 * Request and result records, each carrying one lookup multi-key DTO that stays null unless set.
 */
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store.MultiValueUseCase;

public record AddMultiValueAction
{
	public LookupMultiKeyDto LookupMultiKey { get; init; } = null!;
}

public record AddMultiValueResult
{
	public LookupMultiKeyDto LookupMultiKey { get; init; } = null!;

	public AddMultiValueResult()
	{
	}

	public AddMultiValueResult(LookupMultiKeyDto lookupMultiKey)
	{
	    LookupMultiKey = lookupMultiKey;
	}
}
