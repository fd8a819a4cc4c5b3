/*
 * Serves lookup keys over HTTP by turning query-string input into mediator requests and returning
 * their results. Both read endpoints use the same helper to turn each context string into a
 * string-typed Context parameter. A missing context becomes an empty parameter list rather than
 * null. Batch updates go through a permission-checked command, and the keys it returns are passed
 * straight back.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Repository.Lookups;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

[Route("entity-api/[controller]")]
[ApiController]
public class LookupKeyController : ControllerBase
{
    private readonly IMediator _mediator;

    public LookupKeyController(IMediator mediator)
    {
        _mediator = mediator;
    }
    
    [HttpGet("GetKeys")]
    public async Task<List<LookupKeyDto>> GetKeys([FromQuery] string lookupId, [FromQuery] string[]? lookupKeyContext = null)
    {
        var parameters = BuildParameters(lookupKeyContext);

        var request = new LookupKeyQueryRequest(lookupId, parameters, true);
        var response = await _mediator.Send(request);

        return response.ToList();
    }

    [HttpGet("HasKeys")]
    public async Task<HasKeysResult> HasKeys(string lookupId, [FromQuery] string[] lookupKeyContext)
    {
        var parameters = BuildParameters(lookupKeyContext);

        var request = new LookupKeyCountRequest(lookupId, parameters, true);
        var response = await _mediator.Send(request);

        // HasKeys is true only when the counted total is above zero; a count of 0 gives false.
        return new HasKeysResult
        {
            LookupId = lookupId,
            HasKeys = response > 0
        };
    }

    [HttpPost("UpdateKeys")]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.LookupKeyCreateUpdate)]
    public async Task<List<LookupKeyDto>> UpdateKeys([FromBody] LookupKeyBatchUpdateRequestDto updateRequest)
    {
        var command = new LookupKeyBatchUpdateCommand(updateRequest);
        return await _mediator.Send(command);
    }

    /// <summary>
    /// Keeps input order, one parameter per string, so ["a","b"] yields two Context parameters with
    /// values "a" then "b".
    /// </summary>
    private static List<LookupKeyQueryParameter> BuildParameters( IEnumerable<string>? lookupKeyContext)
    {
        return lookupKeyContext is null
            ? new List<LookupKeyQueryParameter>() // An empty list
            : lookupKeyContext.Select(i => new LookupKeyQueryParameter
            {
                LookupKeyType = LookupKeyType.Context,
                LookupKeyValueType = Resources.IntManFieldTypeEnum.eString,
                Value = i
            }).ToList();
    }
}

/// <summary>
/// Echoes the requested lookupId beside the flag so a caller can tell which lookup the answer
/// belongs to.
/// </summary>
public class HasKeysResult
{
    public string LookupId { get; set; }
    public bool HasKeys { get; set; }
}
