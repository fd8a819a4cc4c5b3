/*
 * Parameterless MediatR request for all email groups, returned as simple DTOs.
 */
using System;
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.EmailGrp;

namespace Pelrobex.Data.Repository.EmailGrp
{
    [Serializable]
    public class GetAllRequest : IRequest<IEnumerable<SimpleEmailGroupDto>>
    {
        public GetAllRequest()
        {
        }
    }
}
