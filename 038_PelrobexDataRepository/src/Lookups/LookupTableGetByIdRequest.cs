/*
 * MediatR request naming the id of a single lookup table to fetch; the id is fixed at
 * construction.
 */
using MediatR;
using Pelrobex.Data.Model.Lookups;
using System;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupTableGetByIdRequest: IRequest<LookupTableDto>
    {
        public LookupTableGetByIdRequest(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }
}
