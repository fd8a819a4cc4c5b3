/*
 * Converts between the connector-facing ConnectorSettingsLookupEntry and the persisted LookupEntry
 * in both directions, trimming trailing spaces from every mapped string and turning null optional
 * values into empty strings. The entity-to-DTO Build creates a new DTO for returning results. The
 * DTO-to-entity Build creates a new entity for insertion. The two-argument Build overwrites an
 * existing entity in place for updates. Only Fld01 to Fld10 are mapped, so Fld11 to Fld20 of the
 * entity are never read or written here.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using Pelrobex.Connectors;

    public class ConnectorSettingsLookupEntryMapper
    {
        /// <summary>
        /// The keys are trimmed without a null check, so LookupId and LookupKey must be non-null.
        /// Optional fields fall back to empty: a LookupResult of "ABC   " becomes "ABC", and a null
        /// Fld03 becomes "". TableDescription is not assigned here.
        /// </summary>
        public static ConnectorSettingsLookupEntry Build(LookupEntry lookupEntry)
        {
            var result = new ConnectorSettingsLookupEntry
            {
                TableKey = lookupEntry.LookupId.TrimEnd(),
                EntryKey = lookupEntry.LookupKey.TrimEnd(),
                SimpleResult = lookupEntry.LookupResult?.TrimEnd() ?? string.Empty,
                EntryDescription = lookupEntry.Description?.TrimEnd() ?? string.Empty,
                AdditionalResult1 = lookupEntry.Fld01?.TrimEnd() ?? string.Empty,
                AdditionalResult2 = lookupEntry.Fld02?.TrimEnd() ?? string.Empty,
                AdditionalResult3 = lookupEntry.Fld03?.TrimEnd() ?? string.Empty,
                AdditionalResult4 = lookupEntry.Fld04?.TrimEnd() ?? string.Empty,
                AdditionalResult5 = lookupEntry.Fld05?.TrimEnd() ?? string.Empty,
                AdditionalResult6 = lookupEntry.Fld06?.TrimEnd() ?? string.Empty,
                AdditionalResult7 = lookupEntry.Fld07?.TrimEnd() ?? string.Empty,
                AdditionalResult8 = lookupEntry.Fld08?.TrimEnd() ?? string.Empty,
                AdditionalResult9 = lookupEntry.Fld09?.TrimEnd() ?? string.Empty,
                AdditionalResult10 = lookupEntry.Fld10?.TrimEnd() ?? string.Empty
            };

            return result;
        }

        /// <summary>
        /// Inverse of the entity-to-DTO Build, and TableKey and EntryKey must be non-null here too.
        /// A new LookupEntry is created, so Fld11 to Fld20 keep the empty strings set by the
        /// LookupEntry constructor.
        /// </summary>
        public static LookupEntry Build(ConnectorSettingsLookupEntry lookupEntryDto)
        {
            var result = new LookupEntry
            {
                LookupId = lookupEntryDto.TableKey.TrimEnd(),
                LookupKey = lookupEntryDto.EntryKey.TrimEnd(),
                LookupResult = lookupEntryDto.SimpleResult?.TrimEnd() ?? string.Empty,
                // LKUPDESC holds 60 characters (LookupEntryMap), as the table description is cut in the update handler.
                Description = Pelrobex.Utils.StringUtils.Left(lookupEntryDto.EntryDescription?.TrimEnd() ?? string.Empty, 60),
                Fld01 = lookupEntryDto.AdditionalResult1?.TrimEnd() ?? string.Empty,
                Fld02 = lookupEntryDto.AdditionalResult2?.TrimEnd() ?? string.Empty,
                Fld03 = lookupEntryDto.AdditionalResult3?.TrimEnd() ?? string.Empty,
                Fld04 = lookupEntryDto.AdditionalResult4?.TrimEnd() ?? string.Empty,
                Fld05 = lookupEntryDto.AdditionalResult5?.TrimEnd() ?? string.Empty,
                Fld06 = lookupEntryDto.AdditionalResult6?.TrimEnd() ?? string.Empty,
                Fld07 = lookupEntryDto.AdditionalResult7?.TrimEnd() ?? string.Empty,
                Fld08 = lookupEntryDto.AdditionalResult8?.TrimEnd() ?? string.Empty,
                Fld09 = lookupEntryDto.AdditionalResult9?.TrimEnd() ?? string.Empty,
                Fld10 = lookupEntryDto.AdditionalResult10?.TrimEnd() ?? string.Empty
            };

            return result;
        }

        /// <summary>
        /// Writes the DTO onto an existing entity instead of creating one, so the caller keeps the
        /// same instance to pass to Update. Fld11 to Fld20 keep their stored values.
        /// </summary>
        public static void Build(LookupEntry lookupEntry, ConnectorSettingsLookupEntry lookupEntryDto)
        {
            lookupEntry.LookupId = lookupEntryDto.TableKey.TrimEnd();
            lookupEntry.LookupKey = lookupEntryDto.EntryKey.TrimEnd();
            lookupEntry.LookupResult = lookupEntryDto.SimpleResult?.TrimEnd() ?? string.Empty;
            // Trimming runs before the 60-character cut, so trailing padding never uses up part of
            // the limit. This matches the DTO-to-entity Build, so inserts and updates store the
            // same text.
            lookupEntry.Description = Pelrobex.Utils.StringUtils.Left(lookupEntryDto.EntryDescription?.TrimEnd() ?? string.Empty, 60);
            lookupEntry.Fld01 = lookupEntryDto.AdditionalResult1?.TrimEnd() ?? string.Empty;
            lookupEntry.Fld02 = lookupEntryDto.AdditionalResult2?.TrimEnd() ?? string.Empty;
            lookupEntry.Fld03 = lookupEntryDto.AdditionalResult3?.TrimEnd() ?? string.Empty;
            lookupEntry.Fld04 = lookupEntryDto.AdditionalResult4?.TrimEnd() ?? string.Empty;
            lookupEntry.Fld05 = lookupEntryDto.AdditionalResult5?.TrimEnd() ?? string.Empty;
            lookupEntry.Fld06 = lookupEntryDto.AdditionalResult6?.TrimEnd() ?? string.Empty;
            lookupEntry.Fld07 = lookupEntryDto.AdditionalResult7?.TrimEnd() ?? string.Empty;
            lookupEntry.Fld08 = lookupEntryDto.AdditionalResult8?.TrimEnd() ?? string.Empty;
            lookupEntry.Fld09 = lookupEntryDto.AdditionalResult9?.TrimEnd() ?? string.Empty;
            lookupEntry.Fld10 = lookupEntryDto.AdditionalResult10?.TrimEnd() ?? string.Empty;
        }
    }
}
