/*
 * Saves a flat list of lookup key definitions in order, treating each item as the child of the one
 * saved just before it. Handle walks request.Definitions and relinks every item after the first to
 * the previous item's saved DTO. It then inserts or updates the item and collects the saved forms
 * in list order. The result echoes the request's LookupId, which is never written onto any
 * definition.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    internal class LookupKeyDefinitionsUpdateHandler : IRequestHandler<LookupKeyDefinitionsUpdateRequest, LookupKeyDefinitionsUpdateResult>
    {
        private readonly HibernateRepository _repository;

        public LookupKeyDefinitionsUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<LookupKeyDefinitionsUpdateResult> Handle(LookupKeyDefinitionsUpdateRequest request, CancellationToken cancellationToken)
        {
            // Holds the last saved definition. It is null for the first item, so that item keeps
            // whatever Parent it arrived with.
            LookupKeyDefinitionDto parent = null;
            var returnItems = new List<LookupKeyDefinitionDto>();

            foreach (var definition in request.Definitions)
            {
                if (parent != null)
                {
                    definition.Parent = parent;
                }

                var result = await CreateUpdateDefinition(definition);

                returnItems.Add(result);

                // For a list [A, B, C], B gets A's saved DTO as Parent and C gets B's, giving the
                // chain A <- B <- C.
                parent = result;
            }

            return new LookupKeyDefinitionsUpdateResult
            {
                LookupId = request.LookupId,
                Definitions = returnItems
            };
        }

        private async Task<LookupKeyDefinitionDto> CreateUpdateDefinition(LookupKeyDefinitionDto item)
        {
            // Zero or below means insert. Otherwise the stored row is loaded and updated in place,
            // with no check of its LookupId.
            if (item.Id <= 0)
            {
                return await CreateLookupDefinition(item);
            }

            var lookupKeyDefinitionDb = await _repository.Retrieve<LookupKeyDefinition>(item.Id);

            return await UpdateLookupDefinition(lookupKeyDefinitionDb, item);
        }

        private async Task<LookupKeyDefinitionDto> UpdateLookupDefinition(LookupKeyDefinition lookupKeyDefinitionDb, LookupKeyDefinitionDto lookupKeyDefinitionDto)
        {
            var lookupKeyDefinition = LookupKeyDefinitionMapper.Build(lookupKeyDefinitionDto, lookupKeyDefinitionDb);

            await _repository.Update(lookupKeyDefinition);

            return LookupKeyDefinitionMapper.Build(lookupKeyDefinition);
        }

        private async Task<LookupKeyDefinitionDto> CreateLookupDefinition(LookupKeyDefinitionDto lookupKeyDefinitionDto)
        {
            var lookupKeyDefinition = LookupKeyDefinitionMapper.Build(lookupKeyDefinitionDto);

            await _repository.Insert(lookupKeyDefinition);

            return LookupKeyDefinitionMapper.Build(lookupKeyDefinition);
        }
    }

    /// <summary>
    /// Definitions are processed in list order, and an empty list yields a result with no
    /// definitions.
    /// </summary>
    [Serializable]
    public class LookupKeyDefinitionsUpdateRequest : IRequest<LookupKeyDefinitionsUpdateResult>
    {
        public string LookupId { get; set; }
        public List<LookupKeyDefinitionDto> Definitions { get; set; }
    }

    [Serializable]
    public class LookupKeyDefinitionsUpdateResult
    {
        public string LookupId { get; set; }
        public List<LookupKeyDefinitionDto> Definitions { get; set; }
    }
}
