/*
 * Serves integration essences to API callers, capping the list according to the licence and
 * returning a trimmed copy of a single integration. Get picks the cap from the injected licence
 * provider before sending its request. The by-id action reshapes the mediator's result or throws
 * when nothing matches, and UpdateScheduleState passes a schedule-state DTO straight through. Both
 * fields are set once in the constructor and are only read afterwards.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Repository.Integration;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.Utils.Lic;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class IntegrationEssenceController : ControllerBase
{
    /// <summary>
    /// This cap applies whenever there is no activated licence.
    /// </summary>
    const int MAX_INTEGRATIONS_FOR_TRIAL = 999;
    
    private readonly IMediator _mediator;
    private readonly LicenseProvider _licenseProvider;


    public IntegrationEssenceController(IMediator mediator, LicenseProvider licenseProvider)
    {
        _mediator = mediator;
        _licenseProvider = licenseProvider;
    }


    [HttpGet]
    [HasPermission(AuthPPermissions.IntegrationEssenceRead)]
    public async Task<IEnumerable<IntegrationEssenceDto>> Get()
    {
        // With no licence, or a licence not yet activated, the cap is 999. Only an activated
        // licence takes its cap from the restrictor, so a MaxJobs of 10 sends 10.
        var maxIntegrations = _licenseProvider.License is null || !_licenseProvider.IsActivated ? MAX_INTEGRATIONS_FOR_TRIAL : _licenseProvider.Restrictor.MaxJobs;
        return await _mediator.Send(new GetAllIntegrationEssencesRequest(maxIntegrations));
    }

    /// <summary>
    /// Route values match parameter names case-insensitively, so {IntegrationId} binds to
    /// integrationId.
    /// </summary>
    [HttpGet]
    [Route("GetIntegrationsForUserRequest/{IntegrationId}")]
    [HasPermission(AuthPPermissions.IntegrationEssenceRead)]
    public async Task<IntegrationEssenceDto> GetIntegrationsForUserRequest(string integrationId)
    {
        var response = await _mediator.Send(new GetByIdRequest(integrationId, true));
        var integrationEssence = response;
        if (integrationEssence is not null)
        { 
            // Only the id, description and paused flag are copied, and every other DTO member
            // keeps its default.
            var rvalue = new IntegrationEssenceDto()
            {
                IntegrationId = integrationEssence.IntegrationId,
                Description = integrationEssence.Description,
                IsPaused = integrationEssence.IsPaused
             };
            return rvalue;

        }
        else
        {
            throw new  NoMatchingEntityException("There is no integration for integration id: " + integrationId);
        }       
    }


    [HttpPost("UpdateScheduleState")]
    [HasPermission(AuthPPermissions.IntegrationEssenceCreateUpdate)]
    public async Task<bool> UpdateScheduleState([FromBody] IntegrationScheduleStateDto stateUpdate)
    {
        var request = new IntegrationScheduleStateRequest(stateUpdate);
        return await _mediator.Send(request);
    }
}
