/*
 * Serves HTTP endpoints under entity-api for reading, creating, updating and deleting lookup key
 * definitions by turning each call into a MediatR request or command and returning what the
 * handler gives back. The write and delete endpoints require a permission attribute. The two
 * update endpoints and the delete-from-parent endpoint query the distinct key names again after
 * their write, so each response carries the names as they stand after the change. The non-value
 * update receives a single deepest child and flattens its Parent chain into a root-first list
 * before returning it.
 */
#nullable enable

using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Repository.Lookups;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class LookupKeyDefinitionController : ControllerBase
{
    /// <summary>
    /// Every endpoint dispatches through this mediator, and the controller keeps no other state
    /// between calls.
    /// </summary>
    private readonly IMediator _mediator;

    public LookupKeyDefinitionController(IMediator mediator)
    {
        _mediator = mediator;
    }

    [HttpGet("GetEntryDefinitions")]
    public async Task<IEnumerable<LookupKeyDefinitionDto>> GetEntryDefinitions()
    {
        return await _mediator.Send(new LookupKeyGetEntryDefinitionsRequest());
    }

    [HttpGet("DistinctKeyNames")]
    public async Task<LookupKeyDistinctDefinitionByNameResult> DistinctKeyNames(string lookupId)
    {
        // With no FromBody attribute, lookupId is bound from the query string on a GET.
        return await _mediator.Send(new LookupKeyDistinctDefinitionByNameRequest(lookupId));
    }

    [HttpPost("CreateUpdateEntryDefinition")]
    [HasPermission(AuthPPermissions.LookupKeyDefinitionCreateUpdate)]
    public async Task<LookupKeyDefinitionDto> CreateUpdateEntryDefinition(
        [FromBody] CreateUpdateTieredLookupRequest request)
    {
        // Only the fields listed here are copied from the body into the command.
        var response = await _mediator.Send(new CreateUpdateTieredLookupCommand

        {
            Id = request.Id,
            LookupId = request.LookupId,
            LookupName = request.LookupName,
            FirstLevelIsTiered = request.FirstLevelIsTiered,
            FirstLevelTieredKeyName = request.FirstLevelTieredKeyName,
        });

        return response;
    }

    [HttpPost("GetNextKeyDefinitions")]
    public async Task<GetNextLookupKeyDefinitionsResult> GetNextKeyDefinitions(
        [FromBody] GetNextLookupKeyDefinitionsRequest request)
    {
        // The body type is itself the mediator request, so it is sent unchanged.
        return await _mediator.Send(request);
    }

    [HttpPost("UpdateDefinitionsForNonValue")]
    [HasPermission(AuthPPermissions.LookupKeyDefinitionCreateUpdate)]
    public async Task<UpdateLookupKeyDefinitionsResult> UpdateDefinitionsForNonValue(
        [FromBody] UpdateNonValueLookupKeyDefinitionsRequest request)
    {
        // The handler returns the deepest child definition, whose ancestors are reachable through
        // its Parent links.
        var updatedDeepestChild = await _mediator.Send(new LookupKeyDefinitionHierarchicalAddUpdateCommand
        {
            LookupId = request.LookupId,
            LookupKeyDefinitionDto = request.DeepestChild
        });

        // This runs after the write so the returned names include the change just made; it calls
        // the action method in-process, not over HTTP.
        var keyNames = await DistinctKeyNames(request.LookupId);
        return new UpdateLookupKeyDefinitionsResult
        {
            LookupId = request.LookupId,
            LookupKeyDefinitions = FlattenHierarchy(updatedDeepestChild),
            DistinctKeyNames = keyNames.LookupKeyNames
        };
    }

    [HttpPost("UpdateDefinitionsForValue")]
    [HasPermission(AuthPPermissions.LookupKeyDefinitionCreateUpdate)]
    public async Task<UpdateLookupKeyDefinitionsResult> UpdateDefinitionsForValue(
        [FromBody] UpdateLookupKeyDefinitionsRequest request)
    {
        var updatedDefinitions = await _mediator.Send(new LookupKeyDefinitionFlatAddUpdateCommand
        {
            LookupId = request.LookupId,
            ParentDefinition = request.ParentLookupKeyDefinition,
            LookupKeyDefinitions = request.LookupKeyDefinitions
        });
        var keyNames = await DistinctKeyNames(request.LookupId);
        return new UpdateLookupKeyDefinitionsResult
        {
            LookupId = request.LookupId,
            LookupKeyDefinitions = updatedDefinitions,
            DistinctKeyNames = keyNames.LookupKeyNames
        };
    }

    [HttpPost("DeleteFromParent")]
    [HasPermission(AuthPPermissions.LookupKeyDefinitionDelete)]
    public async Task<LookupKeyDefinitionDeleteFromParentResult> DeleteFromParent(
        [FromBody] LookupKeyDefinitionDeleteFromParentDto request)
    {
        // The key names below are fetched whatever the handler returns for success.
        var success = await _mediator.Send(new LookupKeyDefinitionDeleteFromParentCommand
            { LookupId = request.LookupId, ParentDefinition = request.ParentDefinition });
        var keyNames = await DistinctKeyNames(request.LookupId);
        return new LookupKeyDefinitionDeleteFromParentResult
            { Success = success, DistinctKeyNames = keyNames.LookupKeyNames };
    }

    [HttpPost("DeleteTieredLookup")]
    [HasPermission(AuthPPermissions.LookupKeyDefinitionDelete)]
    public async Task<bool> DeleteTieredLookup([FromBody] TieredLookupDeleteRequest request)
    {
        // The confirmation text is passed through unchecked here, and the handler's boolean is
        // returned as the response.
        return await _mediator.Send(new DeleteTieredLookupCommand
            { LookupId = request.LookupId, ConfirmationText = request.DeleteConfirmationText });
    }

    /// <summary>
    /// Starts from the deepest node and walks Parent links upward, inserting each ancestor at index
    /// zero so the list ends root first. Example: C whose parent is B, whose parent is A, gives [A,
    /// B, C]; a node without a parent gives a one-item list.
    /// </summary>
    private List<LookupKeyDefinitionDto> FlattenHierarchy(LookupKeyDefinitionDto lookupKeyDefinition)
    {
        var result = new List<LookupKeyDefinitionDto> { lookupKeyDefinition };
        var current = lookupKeyDefinition;
        while (current.Parent != null)
        {
            current = current.Parent;
            result.Insert(0, current);
        }

        return result;
    }
}
