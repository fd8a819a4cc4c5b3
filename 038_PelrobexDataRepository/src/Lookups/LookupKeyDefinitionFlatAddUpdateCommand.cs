/*
 * Carries a lookup id, a parent definition and a flat list of key definitions to add or update,
 * answered with a list of definition DTOs.
 */
using MediatR;
using System;
using System.Collections.Generic;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    [Serializable]
    public class LookupKeyDefinitionFlatAddUpdateCommand : IRequest<List<LookupKeyDefinitionDto>>, IPersistableRequest, IValidatorRequest
    {
        public string LookupId { get; set; }

        public LookupKeyDefinitionDto ParentDefinition { get; set; }

        public List<LookupKeyDefinitionDto> LookupKeyDefinitions { get; set; }
    }
}
