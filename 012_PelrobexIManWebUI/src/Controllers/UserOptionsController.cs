/*
 * Exposes POST api/useroptions/save, with the MediatR mediator supplied through the constructor.
 * Save answers every request with Success false and the message Not implemented.
 */
using MediatR;
using Pelrobex.JobDefinition.Model.UserOptions;
using System;
using System.Web.Http;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Controllers
{
    [RoutePrefix("api/useroptions")]
    public class UserOptionsController : ApiController
    {
        private readonly IMediator _mediator;

        public UserOptionsController(IMediator mediator)
        {
            _mediator = mediator;
        }

        [Route("save")]
        [HttpPost]
        public async Task<SaveUserOptionsResponse> Save([FromBody] SaveUserOptionsRequest request)
        {
            return await Task.FromResult(new SaveUserOptionsResponse()
            {
                Success = false,
                Message = "Not implemented"
            });
        }
    }
}
