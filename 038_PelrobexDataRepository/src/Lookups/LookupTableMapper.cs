/*
 * Translates lookup tables between LookupTableEntity and LookupTableDto, including each table's
 * keyed collection of lookup authorisations. One Build creates a dto from an entity, one creates a
 * new entity from a dto, and one overwrites an existing entity from a dto. All three copy the same
 * four header values and twenty numbered field groups, each group made of Enabled, Name, Type and
 * Def. The private helpers handle the authorisation collection and pass single items to
 * LookupAuthorisationsMapper. The update path merges into the entity's existing collection instead
 * of replacing it.
 */
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Data.Model.LookupAuthorisations;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Repository.LookupAuthorisations;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.Lookups
{
    public static class LookupTableMapper
    {
        /// <summary>
        /// Produces a new dto whose scalar values are copied one for one from the entity, with no
        /// conversion, so Fld01 through Fld20 keep their numbering. The authorisation dictionary is
        /// rebuilt as a plain Dictionary keyed exactly as the entity's collection, or left null
        /// when that collection is null.
        /// </summary>
        public static LookupTableDto Build(LookupTableEntity lookupTable)
        {
            // A field group added to both entity and dto has to be copied here and in both other
            // Build methods; otherwise its value is silently dropped in the missing direction.
            return new LookupTableDto
            {
                LookupId = lookupTable.LookupId,
                Description = lookupTable.Description,
                LookupValueLabel = lookupTable.LookupValueLabel,
                ShowKey = lookupTable.ShowKey,
                Fld01Enabled = lookupTable.Fld01Enabled,
                Fld01Name = lookupTable.Fld01Name,
                Fld01Type = lookupTable.Fld01Type,
                Fld01Def = lookupTable.Fld01Def,
                Fld02Enabled = lookupTable.Fld02Enabled,
                Fld02Name = lookupTable.Fld02Name,
                Fld02Type = lookupTable.Fld02Type,
                Fld02Def = lookupTable.Fld02Def,
                Fld03Enabled = lookupTable.Fld03Enabled,
                Fld03Name = lookupTable.Fld03Name,
                Fld03Type = lookupTable.Fld03Type,
                Fld03Def = lookupTable.Fld03Def,
                Fld04Enabled = lookupTable.Fld04Enabled,
                Fld04Name = lookupTable.Fld04Name,
                Fld04Type = lookupTable.Fld04Type,
                Fld04Def = lookupTable.Fld04Def,
                Fld05Enabled = lookupTable.Fld05Enabled,
                Fld05Name = lookupTable.Fld05Name,
                Fld05Type = lookupTable.Fld05Type,
                Fld05Def = lookupTable.Fld05Def,
                Fld06Enabled = lookupTable.Fld06Enabled,
                Fld06Name = lookupTable.Fld06Name,
                Fld06Type = lookupTable.Fld06Type,
                Fld06Def = lookupTable.Fld06Def,
                Fld07Enabled = lookupTable.Fld07Enabled,
                Fld07Name = lookupTable.Fld07Name,
                Fld07Type = lookupTable.Fld07Type,
                Fld07Def = lookupTable.Fld07Def,
                Fld08Enabled = lookupTable.Fld08Enabled,
                Fld08Name = lookupTable.Fld08Name,
                Fld08Type = lookupTable.Fld08Type,
                Fld08Def = lookupTable.Fld08Def,
                Fld09Enabled = lookupTable.Fld09Enabled,
                Fld09Name = lookupTable.Fld09Name,
                Fld09Type = lookupTable.Fld09Type,
                Fld09Def = lookupTable.Fld09Def,
                Fld10Enabled = lookupTable.Fld10Enabled,
                Fld10Name = lookupTable.Fld10Name,
                Fld10Type = lookupTable.Fld10Type,
                Fld10Def = lookupTable.Fld10Def,
                Fld11Enabled = lookupTable.Fld11Enabled,
                Fld11Name = lookupTable.Fld11Name,
                Fld11Type = lookupTable.Fld11Type,
                Fld11Def = lookupTable.Fld11Def,
                Fld12Enabled = lookupTable.Fld12Enabled,
                Fld12Name = lookupTable.Fld12Name,
                Fld12Type = lookupTable.Fld12Type,
                Fld12Def = lookupTable.Fld12Def,
                Fld13Enabled = lookupTable.Fld13Enabled,
                Fld13Name = lookupTable.Fld13Name,
                Fld13Type = lookupTable.Fld13Type,
                Fld13Def = lookupTable.Fld13Def,
                Fld14Enabled = lookupTable.Fld14Enabled,
                Fld14Name = lookupTable.Fld14Name,
                Fld14Type = lookupTable.Fld14Type,
                Fld14Def = lookupTable.Fld14Def,
                Fld15Enabled = lookupTable.Fld15Enabled,
                Fld15Name = lookupTable.Fld15Name,
                Fld15Type = lookupTable.Fld15Type,
                Fld15Def = lookupTable.Fld15Def,
                Fld16Enabled = lookupTable.Fld16Enabled,
                Fld16Name = lookupTable.Fld16Name,
                Fld16Type = lookupTable.Fld16Type,
                Fld16Def = lookupTable.Fld16Def,
                Fld17Enabled = lookupTable.Fld17Enabled,
                Fld17Name = lookupTable.Fld17Name,
                Fld17Type = lookupTable.Fld17Type,
                Fld17Def = lookupTable.Fld17Def,
                Fld18Enabled = lookupTable.Fld18Enabled,
                Fld18Name = lookupTable.Fld18Name,
                Fld18Type = lookupTable.Fld18Type,
                Fld18Def = lookupTable.Fld18Def,
                Fld19Enabled = lookupTable.Fld19Enabled,
                Fld19Name = lookupTable.Fld19Name,
                Fld19Type = lookupTable.Fld19Type,
                Fld19Def = lookupTable.Fld19Def,
                Fld20Enabled = lookupTable.Fld20Enabled,
                Fld20Name = lookupTable.Fld20Name,
                Fld20Type = lookupTable.Fld20Type,
                Fld20Def = lookupTable.Fld20Def,
                LookupAuthorisation = MapLookupAuthorisation(lookupTable.LookupAuthorisation)
            };
        }

        /// <summary>
        /// Creates a new entity from a dto. The authorisation collection the new entity already
        /// exposes is kept and filled from the dto entries, whose Ids are carried over unchanged.
        /// </summary>
        public static LookupTableEntity Build(LookupTableDto lookupTableDto)
        {
            var lookupEntity = new LookupTableEntity
            {
                LookupId = lookupTableDto.LookupId,
                Description = lookupTableDto.Description,
                LookupValueLabel = lookupTableDto.LookupValueLabel,
                ShowKey = lookupTableDto.ShowKey,
                Fld01Enabled = lookupTableDto.Fld01Enabled,
                Fld01Name = lookupTableDto.Fld01Name,
                Fld01Type = lookupTableDto.Fld01Type,
                Fld01Def = lookupTableDto.Fld01Def,
                Fld02Enabled = lookupTableDto.Fld02Enabled,
                Fld02Name = lookupTableDto.Fld02Name,
                Fld02Type = lookupTableDto.Fld02Type,
                Fld02Def = lookupTableDto.Fld02Def,
                Fld03Enabled = lookupTableDto.Fld03Enabled,
                Fld03Name = lookupTableDto.Fld03Name,
                Fld03Type = lookupTableDto.Fld03Type,
                Fld03Def = lookupTableDto.Fld03Def,
                Fld04Enabled = lookupTableDto.Fld04Enabled,
                Fld04Name = lookupTableDto.Fld04Name,
                Fld04Type = lookupTableDto.Fld04Type,
                Fld04Def = lookupTableDto.Fld04Def,
                Fld05Enabled = lookupTableDto.Fld05Enabled,
                Fld05Name = lookupTableDto.Fld05Name,
                Fld05Type = lookupTableDto.Fld05Type,
                Fld05Def = lookupTableDto.Fld05Def,
                Fld06Enabled = lookupTableDto.Fld06Enabled,
                Fld06Name = lookupTableDto.Fld06Name,
                Fld06Type = lookupTableDto.Fld06Type,
                Fld06Def = lookupTableDto.Fld06Def,
                Fld07Enabled = lookupTableDto.Fld07Enabled,
                Fld07Name = lookupTableDto.Fld07Name,
                Fld07Type = lookupTableDto.Fld07Type,
                Fld07Def = lookupTableDto.Fld07Def,
                Fld08Enabled = lookupTableDto.Fld08Enabled,
                Fld08Name = lookupTableDto.Fld08Name,
                Fld08Type = lookupTableDto.Fld08Type,
                Fld08Def = lookupTableDto.Fld08Def,
                Fld09Enabled = lookupTableDto.Fld09Enabled,
                Fld09Name = lookupTableDto.Fld09Name,
                Fld09Type = lookupTableDto.Fld09Type,
                Fld09Def = lookupTableDto.Fld09Def,
                Fld10Enabled = lookupTableDto.Fld10Enabled,
                Fld10Name = lookupTableDto.Fld10Name,
                Fld10Type = lookupTableDto.Fld10Type,
                Fld10Def = lookupTableDto.Fld10Def,
                Fld11Enabled = lookupTableDto.Fld11Enabled,
                Fld11Name = lookupTableDto.Fld11Name,
                Fld11Type = lookupTableDto.Fld11Type,
                Fld11Def = lookupTableDto.Fld11Def,
                Fld12Enabled = lookupTableDto.Fld12Enabled,
                Fld12Name = lookupTableDto.Fld12Name,
                Fld12Type = lookupTableDto.Fld12Type,
                Fld12Def = lookupTableDto.Fld12Def,
                Fld13Enabled = lookupTableDto.Fld13Enabled,
                Fld13Name = lookupTableDto.Fld13Name,
                Fld13Type = lookupTableDto.Fld13Type,
                Fld13Def = lookupTableDto.Fld13Def,
                Fld14Enabled = lookupTableDto.Fld14Enabled,
                Fld14Name = lookupTableDto.Fld14Name,
                Fld14Type = lookupTableDto.Fld14Type,
                Fld14Def = lookupTableDto.Fld14Def,
                Fld15Enabled = lookupTableDto.Fld15Enabled,
                Fld15Name = lookupTableDto.Fld15Name,
                Fld15Type = lookupTableDto.Fld15Type,
                Fld15Def = lookupTableDto.Fld15Def,
                Fld16Enabled = lookupTableDto.Fld16Enabled,
                Fld16Name = lookupTableDto.Fld16Name,
                Fld16Type = lookupTableDto.Fld16Type,
                Fld16Def = lookupTableDto.Fld16Def,
                Fld17Enabled = lookupTableDto.Fld17Enabled,
                Fld17Name = lookupTableDto.Fld17Name,
                Fld17Type = lookupTableDto.Fld17Type,
                Fld17Def = lookupTableDto.Fld17Def,
                Fld18Enabled = lookupTableDto.Fld18Enabled,
                Fld18Name = lookupTableDto.Fld18Name,
                Fld18Type = lookupTableDto.Fld18Type,
                Fld18Def = lookupTableDto.Fld18Def,
                Fld19Enabled = lookupTableDto.Fld19Enabled,
                Fld19Name = lookupTableDto.Fld19Name,
                Fld19Type = lookupTableDto.Fld19Type,
                Fld19Def = lookupTableDto.Fld19Def,
                Fld20Enabled = lookupTableDto.Fld20Enabled,
                Fld20Name = lookupTableDto.Fld20Name,
                Fld20Type = lookupTableDto.Fld20Type,
                Fld20Def = lookupTableDto.Fld20Def,
            };

            // Runs after the initializer, so it fills the collection of the finished entity. A
            // null dto dictionary adds nothing. The dto keys are dropped, because only the built
            // entity is handed to Add.
            AddLookupAuthorisations(lookupEntity.LookupAuthorisation, lookupTableDto.LookupAuthorisation);
            return lookupEntity;
        }

        /// <summary>
        /// Overwrites every scalar of the supplied entity in place and returns that same instance,
        /// so a caller holding a loaded entity sees the changes without reassigning. Authorisations
        /// are merged through UpdateLookupAuthorisations rather than rebuilt. A null entity
        /// argument makes the first assignment throw.
        /// </summary>
        public static LookupTableEntity Build(LookupTableDto lookupTableDto, LookupTableEntity lookupTableEntity)
        {
            // LookupId is also taken from the dto, so a dto carrying a different LookupId changes
            // the entity's own value rather than being rejected.
            lookupTableEntity.LookupId = lookupTableDto.LookupId;
            lookupTableEntity.Description = lookupTableDto.Description;
            lookupTableEntity.LookupValueLabel = lookupTableDto.LookupValueLabel;
            lookupTableEntity.ShowKey = lookupTableDto.ShowKey;
            // Each numbered group is copied as four values in the order Enabled, Name, Type, Def,
            // which makes a missing member easy to spot against the other two methods.
            lookupTableEntity.Fld01Enabled = lookupTableDto.Fld01Enabled;
            lookupTableEntity.Fld01Name = lookupTableDto.Fld01Name;
            lookupTableEntity.Fld01Type = lookupTableDto.Fld01Type;
            lookupTableEntity.Fld01Def = lookupTableDto.Fld01Def;
            lookupTableEntity.Fld02Enabled = lookupTableDto.Fld02Enabled;
            lookupTableEntity.Fld02Name = lookupTableDto.Fld02Name;
            lookupTableEntity.Fld02Type = lookupTableDto.Fld02Type;
            lookupTableEntity.Fld02Def = lookupTableDto.Fld02Def;
            lookupTableEntity.Fld03Enabled = lookupTableDto.Fld03Enabled;
            lookupTableEntity.Fld03Name = lookupTableDto.Fld03Name;
            lookupTableEntity.Fld03Type = lookupTableDto.Fld03Type;
            lookupTableEntity.Fld03Def = lookupTableDto.Fld03Def;
            lookupTableEntity.Fld04Enabled = lookupTableDto.Fld04Enabled;
            lookupTableEntity.Fld04Name = lookupTableDto.Fld04Name;
            lookupTableEntity.Fld04Type = lookupTableDto.Fld04Type;
            lookupTableEntity.Fld04Def = lookupTableDto.Fld04Def;
            lookupTableEntity.Fld05Enabled = lookupTableDto.Fld05Enabled;
            lookupTableEntity.Fld05Name = lookupTableDto.Fld05Name;
            lookupTableEntity.Fld05Type = lookupTableDto.Fld05Type;
            lookupTableEntity.Fld05Def = lookupTableDto.Fld05Def;
            lookupTableEntity.Fld06Enabled = lookupTableDto.Fld06Enabled;
            lookupTableEntity.Fld06Name = lookupTableDto.Fld06Name;
            lookupTableEntity.Fld06Type = lookupTableDto.Fld06Type;
            lookupTableEntity.Fld06Def = lookupTableDto.Fld06Def;
            lookupTableEntity.Fld07Enabled = lookupTableDto.Fld07Enabled;
            lookupTableEntity.Fld07Name = lookupTableDto.Fld07Name;
            lookupTableEntity.Fld07Type = lookupTableDto.Fld07Type;
            lookupTableEntity.Fld07Def = lookupTableDto.Fld07Def;
            lookupTableEntity.Fld08Enabled = lookupTableDto.Fld08Enabled;
            lookupTableEntity.Fld08Name = lookupTableDto.Fld08Name;
            lookupTableEntity.Fld08Type = lookupTableDto.Fld08Type;
            lookupTableEntity.Fld08Def = lookupTableDto.Fld08Def;
            lookupTableEntity.Fld09Enabled = lookupTableDto.Fld09Enabled;
            lookupTableEntity.Fld09Name = lookupTableDto.Fld09Name;
            lookupTableEntity.Fld09Type = lookupTableDto.Fld09Type;
            lookupTableEntity.Fld09Def = lookupTableDto.Fld09Def;
            lookupTableEntity.Fld10Enabled = lookupTableDto.Fld10Enabled;
            lookupTableEntity.Fld10Name = lookupTableDto.Fld10Name;
            lookupTableEntity.Fld10Type = lookupTableDto.Fld10Type;
            lookupTableEntity.Fld10Def = lookupTableDto.Fld10Def;
            lookupTableEntity.Fld11Enabled = lookupTableDto.Fld11Enabled;
            lookupTableEntity.Fld11Name = lookupTableDto.Fld11Name;
            lookupTableEntity.Fld11Type = lookupTableDto.Fld11Type;
            lookupTableEntity.Fld11Def = lookupTableDto.Fld11Def;
            lookupTableEntity.Fld12Enabled = lookupTableDto.Fld12Enabled;
            lookupTableEntity.Fld12Name = lookupTableDto.Fld12Name;
            lookupTableEntity.Fld12Type = lookupTableDto.Fld12Type;
            lookupTableEntity.Fld12Def = lookupTableDto.Fld12Def;
            lookupTableEntity.Fld13Enabled = lookupTableDto.Fld13Enabled;
            lookupTableEntity.Fld13Name = lookupTableDto.Fld13Name;
            lookupTableEntity.Fld13Type = lookupTableDto.Fld13Type;
            lookupTableEntity.Fld13Def = lookupTableDto.Fld13Def;
            lookupTableEntity.Fld14Enabled = lookupTableDto.Fld14Enabled;
            lookupTableEntity.Fld14Name = lookupTableDto.Fld14Name;
            lookupTableEntity.Fld14Type = lookupTableDto.Fld14Type;
            lookupTableEntity.Fld14Def = lookupTableDto.Fld14Def;
            lookupTableEntity.Fld15Enabled = lookupTableDto.Fld15Enabled;
            lookupTableEntity.Fld15Name = lookupTableDto.Fld15Name;
            lookupTableEntity.Fld15Type = lookupTableDto.Fld15Type;
            lookupTableEntity.Fld15Def = lookupTableDto.Fld15Def;
            lookupTableEntity.Fld16Enabled = lookupTableDto.Fld16Enabled;
            lookupTableEntity.Fld16Name = lookupTableDto.Fld16Name;
            lookupTableEntity.Fld16Type = lookupTableDto.Fld16Type;
            lookupTableEntity.Fld16Def = lookupTableDto.Fld16Def;
            lookupTableEntity.Fld17Enabled = lookupTableDto.Fld17Enabled;
            lookupTableEntity.Fld17Name = lookupTableDto.Fld17Name;
            lookupTableEntity.Fld17Type = lookupTableDto.Fld17Type;
            lookupTableEntity.Fld17Def = lookupTableDto.Fld17Def;
            lookupTableEntity.Fld18Enabled = lookupTableDto.Fld18Enabled;
            lookupTableEntity.Fld18Name = lookupTableDto.Fld18Name;
            lookupTableEntity.Fld18Type = lookupTableDto.Fld18Type;
            lookupTableEntity.Fld18Def = lookupTableDto.Fld18Def;
            lookupTableEntity.Fld19Enabled = lookupTableDto.Fld19Enabled;
            lookupTableEntity.Fld19Name = lookupTableDto.Fld19Name;
            lookupTableEntity.Fld19Type = lookupTableDto.Fld19Type;
            lookupTableEntity.Fld19Def = lookupTableDto.Fld19Def;
            // Fld20 is the last group in all three Build methods, keeping the eighty per-field
            // values aligned.
            lookupTableEntity.Fld20Enabled = lookupTableDto.Fld20Enabled;
            lookupTableEntity.Fld20Name = lookupTableDto.Fld20Name;
            lookupTableEntity.Fld20Type = lookupTableDto.Fld20Type;
            lookupTableEntity.Fld20Def = lookupTableDto.Fld20Def;

            // Runs after all scalars are copied. A null dto dictionary leaves the existing
            // authorisations untouched. An empty one removes every existing authorisation whose Id
            // is not matched, which is all of them.
            UpdateLookupAuthorisations(lookupTableEntity.LookupAuthorisation, lookupTableDto.LookupAuthorisation);
            return lookupTableEntity;
        }

        /// <summary>
        /// Copies each entity entry into a new Dictionary under the same key and builds each value
        /// with LookupAuthorisationsMapper. A null source yields null rather than an empty
        /// dictionary, so dto consumers see either case.
        /// </summary>
        private static Dictionary<string, LookupAuthorisationsDto> MapLookupAuthorisation(ParentReferencingDictionary<string,LookupAuthorisation> lookupAuthorisationDb)
        {
            if (lookupAuthorisationDb == null)
                return null;

            var authorisationDto = new Dictionary<string, LookupAuthorisationsDto>();

            // Enumeration yields key/value pairs. The key is reused as is, and the value becomes a
            // dto holding only Id and JobId.
            foreach (var authorisation in lookupAuthorisationDb)
            {
                var lookupAuthorisation = LookupAuthorisationsMapper.Build(authorisation.Value);
                authorisationDto.Add(authorisation.Key, lookupAuthorisation);
            }

            return authorisationDto;
        }

        /// <summary>
        /// Appends one new entity per dto entry to the target collection. It never removes anything
        /// and does not check Ids, so a dto with a non-zero Id is added as well. The dto keys are
        /// ignored, since Add receives only the built value.
        /// </summary>
        private static void AddLookupAuthorisations(ParentReferencingDictionary<string,LookupAuthorisation> lookupAuthorisation, IDictionary<string, LookupAuthorisationsDto> lookupAuthorisationDto)
        {

            // A null dto dictionary means there is nothing to add, so the target collection stays
            // as it was.
            if (lookupAuthorisationDto == null)
                return;

            foreach (var dto in lookupAuthorisationDto)
            {
                // Each call creates a fresh LookupAuthorisation carrying the dto's Id and JobId,
                // with LookUpTable unset.
                lookupAuthorisation.Add(LookupAuthorisationsMapper.Build(dto.Value));
            }
        }

        /// <summary>
        /// Merges dto authorisations into an existing entity collection in two passes. First,
        /// entries with Id 0 are added as new entities. Then every existing entity whose Id matches
        /// no dto Id is removed. Example: existing Ids {5, 7} and dto Ids {5, 0}. The first pass
        /// adds an entity with Id 0, and the second removes 7, leaving 5 and the new one. A kept
        /// match such as 5 keeps its current JobId, because only Ids are compared.
        /// </summary>
        private static void UpdateLookupAuthorisations(ParentReferencingDictionary<string,LookupAuthorisation> lookupAuthorisation, IDictionary<string, LookupAuthorisationsDto> lookupAuthorisationDto)
        {
            // Null means no changes were supplied, so neither pass runs and nothing is removed.
            if (lookupAuthorisationDto == null)
                return;

            //Add
            foreach (var dto in lookupAuthorisationDto)
            {
                // Only dtos with Id 0 become new entities, and each such dto adds one. The added
                // entity also has Id 0. The removal pass matches it against that same zero-Id dto,
                // so it survives.
                if(dto.Value.Id==0)
                    lookupAuthorisation.Add(LookupAuthorisationsMapper.Build(dto.Value));
            }
            
            //Delete
            foreach (var item in lookupAuthorisation.Where(i => 
                !lookupAuthorisationDto.Any(j =>j.Value.Id == i.Value.Id)).ToDictionary(i => i.Key, i => i.Value))
            {
                // The candidates are copied with ToDictionary before any Remove call, so the
                // collection is not changed while the Where query is still enumerating it. Any
                // existing entity with Id 0 also survives whenever the dto set contains a zero-Id
                // entry.
                lookupAuthorisation.Remove(item);
            }
        }
    }
}
