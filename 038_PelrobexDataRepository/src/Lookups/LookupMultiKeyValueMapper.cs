namespace Pelrobex.Data.Repository.Lookups
{
    using Pelrobex.Data.Model.Lookups;

    public static class LookupMultiKeyValueMapper
    {
        /// <summary>
        /// The id and value text cross to the DTO (the editor tells stored values apart by id); Version stays behind.
        /// </summary>
        public static LookupMultiKeyValueDto Build(LookupMultiKeyValue lookupMultiKey)
        {
            return new LookupMultiKeyValueDto
            {
                Id = lookupMultiKey.Id,
                LookupValue = lookupMultiKey.LookupValue
            };
        }

        /// <summary>
        /// No parent is set here; it relies on the wrapping set it is added to.
        /// </summary>
        public static LookupMultiKeyValue BuildForInsert(LookupMultiKeyValueDto lookupMultiKeyDto)
        {
            return new LookupMultiKeyValue
            {
                LookupValue = lookupMultiKeyDto.LookupValue
            };
        }

        /// <summary>
        /// Sets the parent explicitly because the entity is added to an already loaded lookup.
        /// </summary>
        public static LookupMultiKeyValue BuildForUpdate(LookupMultiKeyValueDto lookupMultiKeyValueDto, LookupMultiKey lookupMultiKey)
        {
            return new LookupMultiKeyValue
            {
                LookupMultiKey = lookupMultiKey,
                LookupValue = lookupMultiKeyValueDto.LookupValue
            };
        }
    }
}
