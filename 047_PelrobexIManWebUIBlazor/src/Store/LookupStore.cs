/*
 * Declares Fluxor records for lookup keys; the fetch, result and clear records carry an EditDepth,
 * and the result also carries the keys and a change flag.
 */
using System.Collections.Generic;
using Fluxor;
using Microsoft.Extensions.Logging;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store
{
    public record UnloadForNavigateAwayAction
    {
    }

    public record FetchLookupKeysAction(int EditDepth);

    public record FetchLookupKeysResult(
        int EditDepth,
        List<LookupKeyDto> LookupKeys,
        bool HasChanges);

    public record ClearLookupKeysAction(int EditDepth);
}
