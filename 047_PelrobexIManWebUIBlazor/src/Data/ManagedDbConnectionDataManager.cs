/*
 * Connection data manager whose reads default to the summaries endpoint and rewrite each returned
 * id into a managed connection reference before callers see it.
 */
using System.Net.Http;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelrobex.Data.Model.DbConnection;

namespace Pelrobex.IManWebUI.Blazor.Data;

public class ManagedDbConnectionDataManager : DbConnectionDataManager
{
    public ManagedDbConnectionDataManager(IHttpClientFactory httpClientFactory, Fluxor.IDispatcher dispatcher)
        : base(httpClientFactory, dispatcher)
    {
    }

    private const string SUMMARIES_METHOD = "summaries";

    public override async Task<IEnumerable<DbConnectionDto>> GetAllWithAuthorisation(
        string method,
        string additionalParam)
    {
        // A null or empty method becomes "summaries"; a non-empty one passes through unchanged.
        var connections = await base.GetAllWithAuthorisation(
            string.IsNullOrEmpty(method) ? SUMMARIES_METHOD : method,
            additionalParam);

        foreach (var connection in connections)
        {
            // Ids are replaced in place, so callers see only the form
            // ManagedConnectionReference.For produces.
            connection.Id = ManagedConnectionReference.For(connection.Id);
        }

        return connections;
    }
}
