/*
 * Parameterless serializable MediatR request for every lookup key definition, answered as a
 * sequence of DTOs.
 */
using MediatR;
using Pelrobex.Data.Model.Lookups;
using System;
using System.Collections.Generic;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupKeyDefinitionGetAllRequest : IRequest<IEnumerable<LookupKeyDefinitionDto>>
    {
        public LookupKeyDefinitionGetAllRequest() { }
    }
}
