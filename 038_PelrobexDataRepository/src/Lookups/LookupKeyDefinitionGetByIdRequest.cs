/*
 * Immutable request for one lookup key definition by Id; ThrowNoMatch defaults to true and is
 * passed to the repository lookup.
 */
using MediatR;
using Pelrobex.Data.Model.Lookups;
using System;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupKeyDefinitionGetByIdRequest : IRequest<LookupKeyDefinitionDto>
    {
        public LookupKeyDefinitionGetByIdRequest(int id, bool throwNoMatch = true)
        {
            Id = id;
            ThrowNoMatch = throwNoMatch;
        }

        public int Id { get; }

        public bool ThrowNoMatch { get; }


    }
}
