/*
 * Fills the SMTP and POP system lists by fetching a JSON list from the entity persistence
 * endpoint, one request per entity name. Any failure of the request or of parsing yields an empty
 * list, so callers get no null and no exception.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Data.Model.Pop;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

public partial class EmailTaskControl
{
    private async Task LoadSmtpSystems()
    {
        this._smtpSystems = await EntityListLoader.LoadAsync<SmtpEssenceDto>(
            this.HttpClientFactory.CreateClient("authorizedClient"), "smtp");
    }
    private async System.Threading.Tasks.Task LoadPopSystems()
    {
        this._popSystems = await EntityListLoader.LoadAsync<PopEssenceDto>(
            this.HttpClientFactory.CreateClient("authorizedClient"), "pop");
    }

}
internal static class EntityListLoader
{
    public static async System.Threading.Tasks.Task<IEnumerable<T>> LoadAsync<T>(HttpClient client, string entity)
    {
        try
        {
            // A JSON null body also becomes an empty list; for example, entity "smtp" requests
            // entityPersistence/smtp.
            return await client.GetFromJsonAsync<List<T>>($"entityPersistence/{entity}") ?? new List<T>();
        }
        catch
        {
            return new List<T>();   // swallow transport / deserialisation; keep UI alive
        }
    }
}
