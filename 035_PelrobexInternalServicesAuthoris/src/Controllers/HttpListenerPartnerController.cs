/*
 * Manages OpenIddict client applications for HTTP-listener partners through endpoints that accept
 * OpenIddict-validated bearer tokens. Create registers a confidential client that is limited to
 * the client-credentials grant on the token endpoint with a single scope. RotateSecret replaces a
 * client's secret while keeping its other settings, and Delete removes the client. Create and
 * RotateSecret both generate a new random secret and return it in the response body together with
 * the client id.
 */
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Authorization.Data.Models.Request;
using Pelrobex.Authorization.Data.Models.Responses;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using OpenIddict.Abstractions;
using OpenIddict.Validation.AspNetCore;

namespace Pelrobex.InternalServices.Authorisation.Controllers;

[Route("api/[controller]")]
[ApiController]
[Authorize(AuthenticationSchemes = OpenIddictValidationAspNetCoreDefaults.AuthenticationScheme)]
public class HttpListenerPartnerController : Controller
{
    /// <summary>
    /// This length is passed to GenerateRandomString for both new and rotated secrets.
    /// </summary>
    private const int SECRET_LENGTH = 32;
    private readonly IOpenIddictApplicationManager _applicationManager;

    public HttpListenerPartnerController(IOpenIddictApplicationManager applicationManager)
    {
        _applicationManager = applicationManager;
    }

    [HttpPost]
    [HasPermission(AuthPPermissions.HttpListenerPartnerCreateUpdate)]
    public async Task<IActionResult> Create([FromBody] CreateHttpListenerPartnerRequest request)
    {
        // An invalid body gets a generic BadRequestResponse, not the individual model errors.
        if (!ModelState.IsValid)
            return BadRequest(new BadRequestResponse());
        
        var client_id = request.ClientId;

        // A duplicate client id is refused with 409 before any secret is generated or stored.
        var existing = await _applicationManager.FindByClientIdAsync(client_id);
        if (existing != null)
            return Conflict(new ResponseBase(409, $"Partner with ClientId '{client_id}' already exists."));

        const string connectScopeName = "httpListener_scope";

        var clientSecret = OpenIdDictUtil.GenerateRandomString(SECRET_LENGTH);

        // Clients created here may only call the token endpoint with client credentials and may
        // only request the httpListener_scope scope; no user-facing grant is permitted.
        var descriptor = new OpenIddictApplicationDescriptor
        {
            ClientId = client_id,
            ClientSecret = clientSecret,
            ClientType = OpenIddictConstants.ClientTypes.Confidential,
            DisplayName = request.DisplayName,
            Permissions =
            {
                OpenIddictConstants.Permissions.Endpoints.Token,
                OpenIddictConstants.Permissions.GrantTypes.ClientCredentials,
                $"{OpenIddictConstants.Permissions.Prefixes.Scope}{connectScopeName}"
            }
        };

        await _applicationManager.CreateAsync(descriptor);

        // Returns 201 with the client id and the newly generated secret.
        return StatusCode(StatusCodes.Status201Created,
            new HttpListenerPartnerCredentialsResponse(client_id, clientSecret));
    }

    [HttpPost("{clientId}/rotate-secret")]
    [HasPermission(AuthPPermissions.HttpListenerPartnerCreateUpdate)]
    public async Task<IActionResult> RotateSecret(string clientId)
    {
        var application = await _applicationManager.FindByClientIdAsync(clientId);
        if (application == null)
            return NotFound(new NotFoundResponse($"Partner with ClientId '{clientId}' not found."));

        var newSecret = OpenIdDictUtil.GenerateRandomString(SECRET_LENGTH);

        // PopulateAsync copies the existing settings into the descriptor, so UpdateAsync keeps the
        // permissions, client type and display name and changes only the secret.
        var descriptor = new OpenIddictApplicationDescriptor();
        await _applicationManager.PopulateAsync(descriptor, application);
        descriptor.ClientSecret = newSecret;

        await _applicationManager.UpdateAsync(application, descriptor);

        return Ok(new HttpListenerPartnerCredentialsResponse(clientId, newSecret));
    }

    [HttpDelete("{clientId}")]
    [HasPermission(AuthPPermissions.HttpListenerPartnerDelete)]
    public async Task<IActionResult> Delete(string clientId)
    {
        // An unknown client id is not an error: the call returns 204 whether or not anything was
        // deleted, so repeating it gives the same result.
        var application = await _applicationManager.FindByClientIdAsync(clientId);
        if (application is not null)
            await _applicationManager.DeleteAsync(application);

        return NoContent();
    }
}
