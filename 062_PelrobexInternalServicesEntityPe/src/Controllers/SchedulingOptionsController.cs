using MediatR;
using Pelrobex.AuthPermissions.AspNetCore;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Data.Model.SchedulingOptions;
using Pelrobex.Data.Repository.SchedulingOptions;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.EntityPersistence.CompositionRoot;

namespace Pelrobex.InternalServices.EntityPersistence.Controllers
{
    /// <summary>
    ///     Controller class for data collector Schedule Options
    /// </summary>
    [Route("entity-api/[controller]")]
    [ApiController]
    public class SchedulingOptionsController : ControllerBase
    {
        /// <summary>
        /// There is no by-id read, since Get returns a single options object rather than a list.
        /// </summary>
        private readonly IMediator _mediator;

        /// <summary>
        ///     The constructor
        /// </summary>
        /// <param name="mediator"></param>
        public SchedulingOptionsController(IMediator mediator)
        {
            _mediator = mediator;
        }



        /// <summary>
        ///     Gets the SchedulingOptions object
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [HasPermission(AuthPPermissions.SchedulingOptionsRead)]
        public async Task<SchedulingOptionsDto> Get()
        {
            // Viewing, editing and removing options each need their own collector-options
            // permission.
            return await _mediator.Send(new GetRequest());
        }

        /// <summary>
        ///     Adds or updates schedule options
        /// </summary>
        /// <param name="schedules"></param>
        /// <returns></returns>
        [HttpPost]
        [Consumes("application/json")]
        [HasPermission(AuthPPermissions.SchedulingOptionsCreateUpdate)]
        public async Task<SchedulingOptionsDto> AddOrUpdate(SchedulingOptionsDto schedules)
        {
            // One route serves both add and update; the handler chooses between them.
            return await _mediator.Send(new AddUpdateCommand(schedules));
        }

        /// <summary>
        ///     Deletes individual schedule option
        /// </summary>
        /// <param name="scheduleOptionId"></param>
        /// <returns></returns>
        [HttpDelete("{scheduleOptionId}")]
        [HasPermission(AuthPPermissions.SchedulingOptionsDelete)]
        public async Task<bool> Delete(int scheduleOptionId)
        {
            // Deletion takes an int id even though the options are read back as a single object.
            return await _mediator.Send(new DeleteCommand(scheduleOptionId));
        }
    }
}
