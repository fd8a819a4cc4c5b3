/*
 * Serializable request carrying one lookup key definition DTO and its lookup id, answered with a
 * single DTO.
 */
using MediatR;
using Pelrobex.Data.Model.Lookups;
using System;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupKeyDefinitionHierarchicalAddUpdateCommand : IRequest<LookupKeyDefinitionDto>, IPersistableRequest
    {
        public string LookupId { get; set; }

        public LookupKeyDefinitionDto LookupKeyDefinitionDto { get; set; }
    }
}
