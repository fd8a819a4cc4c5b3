/*
 * Parameterless MediatR request for all lookup tables visible to the current user.
 */
using MediatR;
using Pelrobex.Data.Model.Lookups;
using System;
using System.Collections.Generic;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupTableGetAllRequest: IRequest<IEnumerable<LookupTableDto>>
    {
        public LookupTableGetAllRequest()
        {
        }
    }
}
