/*
 * Converts multi-key lookups between entity and DTO in both directions. Entity to DTO comes in a
 * full form with values and a headers-only form. DTO to entity either builds a fresh entity for
 * insert or merges a DTO into an already loaded entity for update. The update merge matches values
 * by their text, not by their ids.
 */
using Pelrobex.Data.Model.Lookups;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.Lookups
{
    public static class LookupMultiKeyMapper
    {
        public static LookupMultiKeyDto Build(LookupMultiKey lookupMultiKey)
        {
            // A null entity gives a null DTO.
            if (lookupMultiKey == null)
            {
                return null;
            }

            // Values pass through MapMultiKey into a new set of value DTOs. Version is not carried
            // across.
            return new LookupMultiKeyDto
            {
                Id = lookupMultiKey.Id,
                Description = lookupMultiKey.Description,
                Values = MapMultiKey(lookupMultiKey.Values)
            };
        }

        public static LookupMultiKeyDto BuildOnlyHeaders(LookupMultiKey lookupMultiKey)
        {
            if (lookupMultiKey == null)
            {
                return null;
            }

            return new LookupMultiKeyDto
            {
                Id = lookupMultiKey.Id,
                Description = lookupMultiKey.Description
            };
        }

        /// <summary>
        /// Builds a fresh entity for insert. Id is copied from the DTO, and for a new lookup it is
        /// normally 0 until the identity column assigns one. BuildForInsert leaves LookupMultiKey
        /// unset on each value; any parent link rests on ParentReferencingSet, which the entity
        /// created with itself and the property name.
        /// </summary>
        public static LookupMultiKey Build(LookupMultiKeyDto lookupMultiKeyDto)
        {
            var lookupMultiKey = new LookupMultiKey
            {
                Id = lookupMultiKeyDto.Id,
                Description = lookupMultiKeyDto.Description
            };

            //Lookup values
            BuildMultiKeyValuesForInsert(lookupMultiKey.Values, lookupMultiKeyDto.Values);
            
            return lookupMultiKey;
        }

        /// <summary>
        /// Merges into an entity already loaded from the repository. Id and Version are left
        /// untouched, and Description is overwritten.
        /// </summary>
        public static LookupMultiKey Build(LookupMultiKeyDto lookupMultiKeyDto, LookupMultiKey lookupMultiKey)
        {
            lookupMultiKey.Description = lookupMultiKeyDto.Description;

            //Lookup values
            BuildMultiKeyValuesForUpdate(lookupMultiKey, lookupMultiKey.Values, lookupMultiKeyDto.Values);
            
            return lookupMultiKey;
        }

        /// <summary>
        /// A null entity set gives a null DTO set.
        /// </summary>
        private static HashSet<LookupMultiKeyValueDto> MapMultiKey(ISet<LookupMultiKeyValue> multiKeys)
        {
            return multiKeys == null ? null : new HashSet<LookupMultiKeyValueDto>(multiKeys.Select(i => LookupMultiKeyValueMapper.Build(i)));
        }

        private static void BuildMultiKeyValuesForInsert(ParentReferencingSet<LookupMultiKeyValue> lookupMultiKeys, ISet<LookupMultiKeyValueDto> multiKeys)
        {
            // A null DTO value set leaves the new entity with its empty set.
            if (multiKeys == null)
            {
                return;
            }

            lookupMultiKeys.UnionWith(multiKeys.Select(LookupMultiKeyValueMapper.BuildForInsert));
        }

        private static void BuildMultiKeyValuesForUpdate(LookupMultiKey lookupMultiKey, ParentReferencingSet<LookupMultiKeyValue> lookupMultiKeys, ISet<LookupMultiKeyValueDto> multiKeyValueDtos)
        {
            // A null DTO set means the stored values are left as they are. An empty set instead
            // removes every stored value, because no DTO matches any of them.
            if (multiKeyValueDtos == null)
            {
                return;
            }

            // add new values, as they are not present in the lookup
            foreach (var multiKeyDto in multiKeyValueDtos)
            {
                // Matching uses exact, case-sensitive text, and the ids in the DTO are ignored.
                // For stored {A, B} and DTO {B, C}: C is added, A is removed below, and B keeps
                // its row. If two DTO entries share the same text, only the first is added.
                if (lookupMultiKeys.All(i => i.LookupValue != multiKeyDto.LookupValue))
                {
                    lookupMultiKeys.Add(LookupMultiKeyValueMapper.BuildForUpdate(multiKeyDto, lookupMultiKey));
                }
            }

            // remove old values, as they are not present in the DTO
            foreach (var lookupMultiKeyValue in lookupMultiKeys.Where(i => !multiKeyValueDtos.Any(j => j.LookupValue == i.LookupValue)).ToList())
            {
                // Removal runs over the ToList copy taken above, because removing from a set while
                // enumerating that same set would throw. Values added above are all in the DTO, so
                // none of them is removed here.
                lookupMultiKeys.Remove(lookupMultiKeyValue);
            }
        }
    }
}
