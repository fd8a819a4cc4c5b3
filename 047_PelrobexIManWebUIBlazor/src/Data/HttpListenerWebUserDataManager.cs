/*
 * Fetches and saves the web users permitted on an endpoint. Lists of deselected and selected users
 * come from the inherited Get, keyed by action name and endpoint id. Saving posts whole
 * PermittedWebUserDto objects, not ids.
 */
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Data;

public class HttpListenerWebUserDataManager : EntityPersistenceDataManager<PermittedWebUserDto>
{

    public HttpListenerWebUserDataManager(IHttpClientFactory httpClientFactory)
        : base("HttpListenerWebUser", httpClientFactory)
    {
    }

    public async Task<IEnumerable<PermittedWebUserDto>> GetDeselectedUsers(string httpListenerEndpointId)
    {
        // The same inherited Get serves both lists, and only the action name differs from
        // GetSelectedUsers.
        return await Get("DeselectedUsers", httpListenerEndpointId);
    }


    public async Task<IEnumerable<PermittedWebUserDto>> GetSelectedUsers(string httpListenerEndpointId)
    {
        return await Get("SelectedUsers", httpListenerEndpointId);
    }


    public async Task<bool> Save(string httpListenerEndpointId, IEnumerable<PermittedWebUserDto> selectedUsers)
    {
        // The selected users are posted to the SaveEndpointWebUsers/{id} path, and the result is
        // read as a bool.
        return await Post<IEnumerable<PermittedWebUserDto>, bool>(null, $"SaveEndpointWebUsers/{httpListenerEndpointId}", selectedUsers);
    }

}
