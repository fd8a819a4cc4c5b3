namespace Pelrobex.Data.Repository.Lookups
{
    using Pelrobex.Data.Model.Lookups;

    public static class LookupMultiKeyValueMapper
    {
        /// <summary>
        /// Only the value text crosses to the DTO; Id and Version stay behind.
        /// </summary>
        public static LookupMultiKeyValueDto Build(LookupMultiKeyValue lookupMultiKey)
        {
            return new LookupMultiKeyValueDto
            {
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
