/*
 * Carries a lookup id and an ordered list of key conditions to LookupKeyQueryHandler, which
 * returns the matching lookup keys as DTOs.
 */
using System;
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupKeyQueryRequest : IRequest<IEnumerable<LookupKeyDto>>
    {
        public LookupKeyQueryRequest(string lookupId, List<LookupKeyQueryParameter> parameters,
            bool throwNoMatch = true)
        {
            LookupId = lookupId;
            // The list is kept by reference, so the caller's later changes to it, including its
            // order, affect this request.
            Parameters = parameters;
        }

        public string LookupId { get; }

        public List<LookupKeyQueryParameter> Parameters { get; }
    }
}
