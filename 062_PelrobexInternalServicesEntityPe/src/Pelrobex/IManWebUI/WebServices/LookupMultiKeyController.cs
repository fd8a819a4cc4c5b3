/*
 * Exposes lookup multi-key records under entity-api/LookupMultiKey. Each action wraps its input in
 * a MediatR request and returns the handler's result: a header-only list, one record by id, or an
 * add-or-update of a posted DTO.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Repository.Lookups;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.WebServices
{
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
            return await _mediator.Send(new LookupMultiKeyGetAllOnlyHeadersRequest());
        }

        /// <summary>
        /// The route combines with the class prefix. For example, GET
        /// entity-api/LookupMultiKey/GetById?id=5 binds id from the query string.
        /// </summary>
        [HttpGet("GetById")]
        public async Task<LookupMultiKeyDto> GetById(int id)
        {
            // The second argument is always true here, so callers cannot choose another value.
            return await _mediator.Send(new LookupMultiKeyGetByIdRequest(id, true));
        }

        [HttpPost("AddOrUpdate")]
        public async Task<LookupMultiKeyDto> AddOrUpdate([FromBody] LookupMultiKeyDto lookupMultiKeyDto)
        {
            return await _mediator.Send(new LookupMultiKeyAddUpdateCommand(lookupMultiKeyDto));
        }



    }
}
