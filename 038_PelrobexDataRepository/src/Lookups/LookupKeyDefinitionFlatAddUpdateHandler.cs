/*
 * Applies a flat batch of lookup key definitions: items with Id zero or less are inserted under
 * the command's lookup, and the others are loaded and updated from their DTO. When an existing
 * item's LookupValue changes, the lookup keys holding the old value are first found through the
 * key query handler and rewritten through the key add-update handler, keeping keys and definitions
 * in step. Results come back in input order as DTOs rebuilt from the saved entities.
 */
using MediatR;
using Pelrobex.Data.Model.Lookups;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupKeyDefinitionFlatAddUpdateHandler : IRequestHandler<LookupKeyDefinitionFlatAddUpdateCommand, List<LookupKeyDefinitionDto>>
    {
        private readonly HibernateRepository _repository;

        public LookupKeyDefinitionFlatAddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<List<LookupKeyDefinitionDto>> Handle(LookupKeyDefinitionFlatAddUpdateCommand request, CancellationToken cancellationToken)
        {
            var result = new List<LookupKeyDefinitionDto>();

            foreach (var lookupKeyDefinitionDto in request.LookupKeyDefinitions)
            {
                if (lookupKeyDefinitionDto.Id <= 0)
                {
                    // The incoming DTO is changed in place so that the inserted entity belongs to
                    // the command's lookup.
                    lookupKeyDefinitionDto.LookupId = request.LookupId;

                    result.Add(await CreateLookupDefinition(lookupKeyDefinitionDto));
                }
                else
                {
                    var lookupKeyDefinitionDb = await _repository.Retrieve<LookupKeyDefinition>(lookupKeyDefinitionDto.Id, false);

                    // Keys are rewritten before the entity update because the key query searches
                    // by the stored old value.
                    if (lookupKeyDefinitionDb.LookupValue != lookupKeyDefinitionDto.LookupValue)
                    {
                        await UpdateKeysForChangedLookupValue(request, lookupKeyDefinitionDto, lookupKeyDefinitionDb, cancellationToken);
                    }

                    result.Add(await UpdateLookupDefinitionEntity(lookupKeyDefinitionDb, lookupKeyDefinitionDto));
                }
            }

            return result;
        }

        private async Task<LookupKeyDefinitionDto> UpdateLookupDefinitionEntity(LookupKeyDefinition lookupKeyDefinitionDb, LookupKeyDefinitionDto lookupKeyDefinitionDto) 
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

        private async Task UpdateKeysForChangedLookupValue(LookupKeyDefinitionFlatAddUpdateCommand request, LookupKeyDefinitionDto lookupKeyDefinitionDto, LookupKeyDefinition lookupKeyDefinitionDb, CancellationToken cancellationToken) 
        {
            // The query path ends with the old value of the definition being changed; ancestor
            // values are prepended below.
            var keyQueryParameters = new List<LookupKeyQueryParameter>()
            {
                BuildParameter(lookupKeyDefinitionDb.LookupValue.ToString())
            };

            if (request.ParentDefinition != null)
            {
                var parentDefinition = await _repository.Retrieve<LookupKeyDefinition>(request.ParentDefinition.Id, false);

                // Walks up from the request parent, prepending each ancestor's value but stopping
                // before the topmost definition, whose Parent is null, so the root never appears
                // in the path.
                while (parentDefinition?.Parent != null)
                {
                    keyQueryParameters.Insert(0, BuildParameter(parentDefinition.LookupValue.ToString()));
                    parentDefinition = parentDefinition.Parent;
                }
            }

            var request2 = new LookupKeyQueryRequest(request.LookupId, keyQueryParameters, true);
            var handler2 = new LookupKeyQueryHandler(_repository);
            var keysToModify = await handler2.Handle(request2, cancellationToken);

            // The path length picks the key column: with parents root → 10 → 20 and an old value
            // of 5, the path is [10, 20, 5], so Key3Min is set; with no parent definition it is
            // Key1Min.
            var keyQueryParamCount = keyQueryParameters.Count;
            var propToSet = $"Key{keyQueryParamCount}Min";

            var keyToUpdateProperty = typeof(LookupKeyDto).GetProperty(propToSet);
            var keyUpdateHandler = new LookupKeyAddUpdateHandler(_repository);

            foreach (var lookupModelEntity in keysToModify) 
            {
                // Each matched key gets the new value in that column and is saved through the key
                // add-update handler, one key at a time.
                keyToUpdateProperty.SetValue(lookupModelEntity, lookupKeyDefinitionDto.LookupValue);

                await keyUpdateHandler.Handle(new LookupKeyAddUpdateCommand(lookupModelEntity), cancellationToken);
            }
        
        }

        /// <summary>
        /// Every path segment is queried as a numeric key with a decimal value type, built from the
        /// string form of a LookupValue.
        /// </summary>
        private static LookupKeyQueryParameter BuildParameter(string lookupKeyValue) 
        {
            return new LookupKeyQueryParameter
            {
                LookupKeyType = LookupKeyType.Numeric,
                LookupKeyValueType = Pelrobex.Resources.IntManFieldTypeEnum.eDecimal,
                Value = lookupKeyValue
            };
        
        }

    }
}
