/*
 * Empty MediatR request for GetAllHandler, which answers with all endpoints as DTOs.
 */
using System;
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.HttpListenerEndpoints;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
    [Serializable]
    public class GetAllRequest : IRequest<IEnumerable<HttpListenerEndpointDto>>
    {
    }
}
