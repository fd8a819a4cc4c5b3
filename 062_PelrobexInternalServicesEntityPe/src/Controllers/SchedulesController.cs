using MediatR;
using Pelrobex.AuthPermissions.AspNetCore;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Data.Model.Schedules;
using Pelrobex.Data.Repository.Schedules;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.EntityPersistence.CompositionRoot;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers;

/// <summary>
///     Controller class for data collector Schedules
/// </summary>
[Route("entity-api/[controller]")]
[ApiController]
public class SchedulesController : ControllerBase
{
    /// <summary>
    /// Every action only forwards a request to the mediator, so validation and persistence rules
    /// live in the handlers, not here.
    /// </summary>
    private readonly IMediator _mediator;

    /// <summary>
    ///     The constructor
    /// </summary>
    /// <param name="mediator"></param>
    public SchedulesController(IMediator mediator)
    {
        _mediator = mediator;
    }

    /// <summary>
    ///     Gets all schedules
    /// </summary>
    /// <returns></returns>
    [HttpGet]
    [HasPermission(AuthPPermissions.SchedulesRead)]
    public async Task<IEnumerable<SchedulesDto>> Get()
    {
        // The permission check runs before this line; a caller without SchedulesRead never reaches
        // the mediator.
        return await _mediator.Send(new GetAllRequest());
    }

    /// <summary>
    ///     Gets individual schedule
    /// </summary>
    /// <returns></returns>
    [HttpGet("{scheduleId}")]
    [HasPermission(AuthPPermissions.SchedulesRead)]
    public async Task<SchedulesDto> GetById(int scheduleId)
    {
        // The route value must parse as an int or model binding fails before the handler is
        // called.
        return await _mediator.Send(new GetByIdRequest(scheduleId));
    }
    /// <summary>
    /// Gets integration schedules by job id
    /// </summary>
    /// <param name="jobId">The id of the job</param>
    /// <returns>List of schedules</returns>
    [HttpGet("GetIntegrationSchedules/{jobId}")]
    [HasPermission(AuthPPermissions.SchedulesRead)]
    public async Task<IEnumerable<SchedulesDto>> GetIntegrationSchedules(string jobId)
    {
        // The job id stays a string here, unlike the int schedule id, so it is passed to the
        // handler unparsed.
        return await _mediator.Send(new GetSchedulesByJobIdRequest(jobId));
    }

    /// <summary>
    /// Gets the server timezone as an IANA identifier.
    /// Converts Windows timezone IDs (e.g., "GMT Standard Time") to IANA IDs (e.g., "Europe/London").
    /// </summary>
    [HttpGet("ServerTimezone")]
    [AllowAnonymous]
    public string GetServerTimezone()
    {
        // This endpoint is anonymous, so it reports only the host's zone and reads no stored
        // record.
        var localTimeZone = TimeZoneInfo.Local;
        
        // On Windows the local id is a Windows name, for example "GMT Standard Time", which
        // becomes "Europe/London"; on Linux the id is usually IANA already, so the conversion
        // fails and the id is returned as it stands.
        if (TimeZoneInfo.TryConvertWindowsIdToIanaId(localTimeZone.Id, out var ianaId))
        {
            return ianaId;
        }
        
        // If conversion fails, return the local timezone ID as-is (might be IANA already on Linux)
        return localTimeZone.Id;
    }

    /// <summary>
    ///     Adds or updates schedule
    /// </summary>
    /// <param name="schedules"></param>
    /// <returns></returns>
    [HttpPost]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.SchedulesCreateUpdate)]
    public async Task<SchedulesDto> AddOrUpdate(SchedulesDto schedules)
    {
        // The same route both adds and updates; the handler decides which from the posted record.
        return await _mediator.Send(new AddUpdateCommand(schedules));
    }

    /// <summary>
    /// Starts a schedule immediately
    /// </summary>
    /// <returns></returns>
    [HttpPost]
    [Route("RunNow")]
    [Consumes("application/json")]
    [HasPermission(AuthPPermissions.SchedulesCreateUpdate)]
    public async Task<SchedulesDto> RunNow(RunNowScheduleDto request)
    {
        // Starting a run needs the same permission as editing, not a separate run permission.
        return await _mediator.Send(new RunNowCommand(request));
    }

    /// <summary>
    ///     Deletes individual schedule
    /// </summary>
    /// <param name="scheduleId"></param>
    /// <returns></returns>
    [HttpDelete("{scheduleId}")]
    [HasPermission(AuthPPermissions.SchedulesDelete)]
    public async Task<bool> Delete(int scheduleId)
    {
        // The result is the handler's boolean, passed back unchanged as the response body.
        return await _mediator.Send(new DeleteCommand(scheduleId));
    }
}
