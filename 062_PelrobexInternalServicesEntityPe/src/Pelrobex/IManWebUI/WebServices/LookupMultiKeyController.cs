using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Repository.Lookups;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.WebServices
{
    /// <summary>
    /// The [controller] token becomes "LookupMultiKey", so routes read
    /// entity-api/LookupMultiKey/GetById and so on.
    /// </summary>
    [Route("entity-api/[controller]")]
    [ApiController]
    public class LookupMultiKeyController : ControllerBase
    {

        private readonly IMediator _mediator;

        public LookupMultiKeyController(IMediator mediator)
        {
            _mediator = mediator;

           
        }

        [HttpGet("GetMultiKeysWithHeaders")]
        public async Task<IEnumerable<LookupMultiKeyDto>> GetMultiKeysWithHeaders()
        {
            var result = await _mediator.Send(new LookupMultiKeyGetAllOnlyHeadersRequest());

            return result;
        }

        [HttpGet("GetById")]
        public async Task<LookupMultiKeyDto> GetById(int id)
        {
            var result = await _mediator.Send(new LookupMultiKeyGetByIdRequest(id, true));

            return result;
        }

        [HttpPost("AddOrUpdate")]
        public async Task<LookupMultiKeyDto> AddOrUpdate([FromBody] LookupMultiKeyDto lookupMultiKeyDto)
        {
            var result = await _mediator.Send(new LookupMultiKeyAddUpdateCommand(lookupMultiKeyDto));

            return result;
        }



    }
}
