/*
 * Converts between Lookup entities and LookupDto objects. The connection string is encrypted when
 * written to an entity and decrypted when read from one. Null text fields become empty strings to
 * suit the not-null columns in LookupMap.
 */
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.Lookups
{
    public static class LookupMapper
    {
        public static LookupDto Build(Lookup lookup)
        {
            return new LookupDto
            {
                Id = lookup.Id, Description = lookup.Descrption, IsInternal = lookup.IsInternal,
                SqlSelect = lookup.SqlSelect, SqlFrom = lookup.SqlFrom, SqlWhere = lookup.SqlWhere,
                ConnectionString = Encryption.DecryptString(lookup.ConnectionString, string.Empty),
                InternalLookupTable = lookup.InternalLookupTable, CacheLookup = lookup.CacheLookup,
                UseSafeLookup = lookup.UseSafeLookup
            };
        }

        public static Lookup Build(LookupDto lookupDto)
        {
            return new Lookup
            {
                Id = lookupDto.Id, Descrption = lookupDto.Description ?? string.Empty, IsInternal = lookupDto.IsInternal,
                SqlSelect = lookupDto.SqlSelect ?? string.Empty, SqlFrom = lookupDto.SqlFrom ?? string.Empty,
                SqlWhere = lookupDto.SqlWhere ?? string.Empty,
                ConnectionString = Encryption.EncryptString(lookupDto.ConnectionString ?? string.Empty),
                InternalLookupTable = lookupDto.InternalLookupTable ?? string.Empty,
                CacheLookup = lookupDto.CacheLookup, UseSafeLookup = lookupDto.UseSafeLookup
            };
        }

        public static Lookup Build(LookupDto lookupDto, Lookup lookupDb)
        {
            // Overwrites the Id on the loaded entity. TenantId and Version are left untouched.
            lookupDb.Id = lookupDto.Id;
            lookupDb.Descrption = lookupDto.Description ?? string.Empty;
            lookupDb.IsInternal = lookupDto.IsInternal;
            lookupDb.SqlSelect = lookupDto.SqlSelect ?? string.Empty;
            lookupDb.SqlFrom = lookupDto.SqlFrom ?? string.Empty;
            lookupDb.SqlWhere = lookupDto.SqlWhere ?? string.Empty;
            lookupDb.ConnectionString = Encryption.EncryptString(lookupDto.ConnectionString ?? string.Empty);
            lookupDb.InternalLookupTable = lookupDto.InternalLookupTable ?? string.Empty;
            lookupDb.CacheLookup = lookupDto.CacheLookup;
            lookupDb.UseSafeLookup = lookupDto.UseSafeLookup;
            return lookupDb;
        }
    }
}
