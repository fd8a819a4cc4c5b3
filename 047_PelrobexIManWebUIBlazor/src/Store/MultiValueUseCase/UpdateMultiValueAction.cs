/*
 * Update request and result records, each carrying one lookup multi-key DTO, null until set.
 */
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store.MultiValueUseCase;

public record UpdateMultiValueAction
{
	public LookupMultiKeyDto LookupMultiKey { get; init; } = null!;
}

public record UpdateMultiValueResult
{
	public LookupMultiKeyDto LookupMultiKey { get; init; } = null!;

	public UpdateMultiValueResult()
	{
	}

	public UpdateMultiValueResult(LookupMultiKeyDto lookupMultiKey)
	{
	    LookupMultiKey = lookupMultiKey;
	}
}
