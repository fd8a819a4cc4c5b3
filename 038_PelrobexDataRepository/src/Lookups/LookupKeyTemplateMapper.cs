/*
 * Copies Id, LookupKeyType and KeyName between lookup key templates and their DTOs, either into a
 * new object or onto a loaded entity.
 */
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
    public static class LookupKeyTemplateMapper
    {
        public static LookupKeyTemplateDto Build(LookupKeyTemplate lookupKeyTemplate)
        {
            return new LookupKeyTemplateDto
            {
                Id = lookupKeyTemplate.Id,
                LookupKeyType = lookupKeyTemplate.LookupKeyType,
                KeyName = lookupKeyTemplate.KeyName
            };
        }

        /// <summary>
        /// Uses the parameterless constructor, so the new entity has no session builder and a null
        /// Version.
        /// </summary>
        public static LookupKeyTemplate Build(LookupKeyTemplateDto lookupKeyTemplateDto)
        {
            return new LookupKeyTemplate
            {
                Id = lookupKeyTemplateDto.Id,
                LookupKeyType = lookupKeyTemplateDto.LookupKeyType,
                KeyName = lookupKeyTemplateDto.KeyName
            };
        }

        public static LookupKeyTemplate Build(LookupKeyTemplateDto lookupKeyTemplateDto, LookupKeyTemplate lookupKeyTemplateDb)
        {
            // Overwrites the Id as well; Version is left as loaded.
            lookupKeyTemplateDb.Id = lookupKeyTemplateDto.Id;
            lookupKeyTemplateDb.LookupKeyType = lookupKeyTemplateDto.LookupKeyType;
            lookupKeyTemplateDb.KeyName = lookupKeyTemplateDto.KeyName;
            return lookupKeyTemplateDb;
        }
    }
}
