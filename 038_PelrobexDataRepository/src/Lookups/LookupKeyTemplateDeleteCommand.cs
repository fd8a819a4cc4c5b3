/*
 * Request to delete the lookup key template with the given Id.
 */
using System;
using MediatR;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupKeyTemplateDeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public LookupKeyTemplateDeleteCommand(int id)
        {
            Id = id;
        }

        public int Id { get; }
    }
}
