/*
 * Requests deletion of a single lookup key definition by id, answered with true or false.
 */
using MediatR;
using System;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupKeyDefinitionDeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public LookupKeyDefinitionDeleteCommand(int id)
        {
            Id = id;
        }

        public int Id { get; }
    }
}
