/*
 * Fetch request keyed by an integer id that defaults to 0, plus a result record carrying the
 * fetched lookup multi-key DTO.
 */
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store.MultiValueUseCase;

public record FetchMultiValueAction
{
	public int Id { get; init; }
}

public record FetchMultiValueResult
{
	public LookupMultiKeyDto LookupMultiKey { get; init; } = null!;

	public FetchMultiValueResult()
	{
	}

	public FetchMultiValueResult(LookupMultiKeyDto lookupMultiKey)
	{
	    LookupMultiKey = lookupMultiKey;
	}
}
