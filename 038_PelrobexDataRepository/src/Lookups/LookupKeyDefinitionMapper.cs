/*
 * Converts lookup key definitions between the persisted entity and its DTO in both directions,
 * including the template and the whole Parent chain. The two single-argument Build overloads
 * create new objects and recurse through Parent, so a chain of three definitions yields three new
 * linked objects. The two-argument overload writes DTO values onto an entity already loaded, which
 * the update handlers then save. None of the overloads copies TenantId or Version.
 */
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    public static class LookupKeyDefinitionMapper
    {
        public static LookupKeyDefinitionDto Build(LookupKeyDefinition lookupKeyDefinition)
        {
            // The Parent entry calls this overload again, so the full ancestor chain is copied. A
            // null template or parent stays null.
            return new LookupKeyDefinitionDto
            {
                Id = lookupKeyDefinition.Id,
                LookupId = lookupKeyDefinition.LookupId,
                HasFurtherTier = lookupKeyDefinition.HasFurtherTier,
                ValueBasedLookup = lookupKeyDefinition.ValueBasedLookup,
                LookupValue = lookupKeyDefinition.LookupValue,
                LookupKeyValueType = lookupKeyDefinition.LookupKeyValueType,
                LookupKeyType = lookupKeyDefinition.LookupKeyType,
                KeyName = lookupKeyDefinition.KeyName,
                LookupKeyTemplate = (lookupKeyDefinition.LookupKeyTemplate == null) ? null : LookupKeyTemplateMapper.Build(lookupKeyDefinition.LookupKeyTemplate),
                Parent = (lookupKeyDefinition.Parent == null) ? null : Build(lookupKeyDefinition.Parent),
                MatchType = lookupKeyDefinition.MatchType,
                AllowCatchAll = lookupKeyDefinition.AllowCatchAll
            };
        }

        /// <summary>
        /// The Parent built here is a new entity holding only what the DTO carries, including its
        /// Id, rather than an instance loaded from the session.
        /// </summary>
        public static LookupKeyDefinition Build(LookupKeyDefinitionDto lookupKeyDefinitionDto)
        {
            return new LookupKeyDefinition
            {
                Id = lookupKeyDefinitionDto.Id,
                LookupId = lookupKeyDefinitionDto.LookupId,
                HasFurtherTier = lookupKeyDefinitionDto.HasFurtherTier,
                ValueBasedLookup = lookupKeyDefinitionDto.ValueBasedLookup,
                LookupValue = lookupKeyDefinitionDto.LookupValue,
                LookupKeyValueType = lookupKeyDefinitionDto.LookupKeyValueType,
                LookupKeyType = lookupKeyDefinitionDto.LookupKeyType,
                KeyName = lookupKeyDefinitionDto.KeyName,
                LookupKeyTemplate = (lookupKeyDefinitionDto.LookupKeyTemplate == null) ? null : LookupKeyTemplateMapper.Build(lookupKeyDefinitionDto.LookupKeyTemplate),
                Parent = (lookupKeyDefinitionDto.Parent == null) ? null : Build(lookupKeyDefinitionDto.Parent),
                MatchType = lookupKeyDefinitionDto.MatchType,
                AllowCatchAll = lookupKeyDefinitionDto.AllowCatchAll
            };
        }

        /// <summary>
        /// Overwrites every mapped field of the loaded entity with the DTO's values, Id included.
        /// Parent is replaced by a newly built entity from the DTO's parent rather than a reloaded
        /// one, and a null DTO Parent clears the link.
        /// </summary>
        public static LookupKeyDefinition Build(LookupKeyDefinitionDto lookupKeyDefinitionDto, LookupKeyDefinition lookupKeyDefinitionDb)
        {
            lookupKeyDefinitionDb.Id = lookupKeyDefinitionDto.Id;
            lookupKeyDefinitionDb.LookupId = lookupKeyDefinitionDto.LookupId;
            lookupKeyDefinitionDb.HasFurtherTier = lookupKeyDefinitionDto.HasFurtherTier;
            lookupKeyDefinitionDb.ValueBasedLookup = lookupKeyDefinitionDto.ValueBasedLookup;
            lookupKeyDefinitionDb.LookupValue = lookupKeyDefinitionDto.LookupValue;
            lookupKeyDefinitionDb.LookupKeyValueType = lookupKeyDefinitionDto.LookupKeyValueType;
            lookupKeyDefinitionDb.LookupKeyType = lookupKeyDefinitionDto.LookupKeyType;
            lookupKeyDefinitionDb.KeyName = lookupKeyDefinitionDto.KeyName;
            lookupKeyDefinitionDb.LookupKeyTemplate = (lookupKeyDefinitionDto.LookupKeyTemplate == null) ? null : LookupKeyTemplateMapper.Build(lookupKeyDefinitionDto.LookupKeyTemplate);
            lookupKeyDefinitionDb.Parent = (lookupKeyDefinitionDto.Parent == null) ? null : Build(lookupKeyDefinitionDto.Parent);
            lookupKeyDefinitionDb.MatchType = lookupKeyDefinitionDto.MatchType;
            lookupKeyDefinitionDb.AllowCatchAll = lookupKeyDefinitionDto.AllowCatchAll;
            // Returns the same instance it was given, so callers may use either reference.
            return lookupKeyDefinitionDb;
        }
    }
}
