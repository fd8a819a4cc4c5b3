/*
 * Converts between the LookupEntry entity and LookupEntryDto in both directions, and can also
 * overlay a DTO onto an existing entity. Entity-to-DTO copies values unchanged. Both DTO-to-entity
 * paths replace null description, result and Fld strings with empty ones, matching the non-null
 * columns in LookupEntryMap. No overload copies TenantId.
 */
#pragma warning disable 1591
using UDD = Pelrobex.Data.Model.Lookups;

namespace Pelrobex.Data.Repository.Lookups
{
	public static class LookupEntryMapper
	{
		/// <summary>
		/// The entry query handler uses this overload as a method group. Null values on the entity
		/// pass through to the DTO as they are.
		/// </summary>
		public static UDD.LookupEntryDto Build(LookupEntry lookupEntry)
		{
			var entry = new UDD.LookupEntryDto()
			{
				LookupId = lookupEntry.LookupId,
				LookupKey = lookupEntry.LookupKey,
				Description = lookupEntry.Description,
				LookupResult = lookupEntry.LookupResult,
				Fld01 = lookupEntry.Fld01,
				Fld02 = lookupEntry.Fld02,
				Fld03 = lookupEntry.Fld03,
				Fld04 = lookupEntry.Fld04,
				Fld05 = lookupEntry.Fld05,
				Fld06 = lookupEntry.Fld06,
				Fld07 = lookupEntry.Fld07,
				Fld08 = lookupEntry.Fld08,
				Fld09 = lookupEntry.Fld09,
				Fld10 = lookupEntry.Fld10,
				Fld11 = lookupEntry.Fld11,
				Fld12 = lookupEntry.Fld12,
				Fld13 = lookupEntry.Fld13,
				Fld14 = lookupEntry.Fld14,
				Fld15 = lookupEntry.Fld15,
				Fld16 = lookupEntry.Fld16,
				Fld17 = lookupEntry.Fld17,
				Fld18 = lookupEntry.Fld18,
				Fld19 = lookupEntry.Fld19,
				Fld20 = lookupEntry.Fld20
			};

			return entry;
		}

		/// <summary>
		/// Creates a new entity. LookupId and LookupKey are copied as given, even when null,
		/// because only the non-key strings are coalesced. Example: a DTO with Fld07 null yields an
		/// entity whose Fld07 is an empty string.
		/// </summary>
		public static LookupEntry Build(UDD.LookupEntryDto lookupEntryDto)
		{
			var entry = new LookupEntry()
			{
				LookupId = lookupEntryDto.LookupId,
				LookupKey = lookupEntryDto.LookupKey,
				Description = lookupEntryDto.Description ?? string.Empty,
				LookupResult = lookupEntryDto.LookupResult ?? string.Empty,
				Fld01 = lookupEntryDto.Fld01 ?? string.Empty,
				Fld02 = lookupEntryDto.Fld02 ?? string.Empty,
				Fld03 = lookupEntryDto.Fld03 ?? string.Empty,
				Fld04 = lookupEntryDto.Fld04 ?? string.Empty,
				Fld05 = lookupEntryDto.Fld05 ?? string.Empty,
				Fld06 = lookupEntryDto.Fld06 ?? string.Empty,
				Fld07 = lookupEntryDto.Fld07 ?? string.Empty,
				Fld08 = lookupEntryDto.Fld08 ?? string.Empty,
				Fld09 = lookupEntryDto.Fld09 ?? string.Empty,
				Fld10 = lookupEntryDto.Fld10 ?? string.Empty,
				Fld11 = lookupEntryDto.Fld11 ?? string.Empty,
				Fld12 = lookupEntryDto.Fld12 ?? string.Empty,
				Fld13 = lookupEntryDto.Fld13 ?? string.Empty,
				Fld14 = lookupEntryDto.Fld14 ?? string.Empty,
				Fld15 = lookupEntryDto.Fld15 ?? string.Empty,
				Fld16 = lookupEntryDto.Fld16 ?? string.Empty,
				Fld17 = lookupEntryDto.Fld17 ?? string.Empty,
				Fld18 = lookupEntryDto.Fld18 ?? string.Empty,
				Fld19 = lookupEntryDto.Fld19 ?? string.Empty,
				Fld20 = lookupEntryDto.Fld20 ?? string.Empty
			};

			return entry;
		}

		/// <summary>
		/// Writes every DTO value onto the supplied entity and returns that same instance, so the
		/// caller's object is changed in place. LookupId and LookupKey are overwritten too, which
		/// alters the composite key of an already loaded entity. TenantId keeps its existing value.
		/// </summary>
		public static LookupEntry Build(UDD.LookupEntryDto lookupEntryDto, LookupEntry lookupEntry)
		{
			lookupEntry.LookupId = lookupEntryDto.LookupId;
			lookupEntry.LookupKey = lookupEntryDto.LookupKey;
			lookupEntry.Description = lookupEntryDto.Description ?? string.Empty;
			lookupEntry.LookupResult = lookupEntryDto.LookupResult ?? string.Empty;
			lookupEntry.Fld01 = lookupEntryDto.Fld01 ?? string.Empty;
			lookupEntry.Fld02 = lookupEntryDto.Fld02 ?? string.Empty;
			lookupEntry.Fld03 = lookupEntryDto.Fld03 ?? string.Empty;
			lookupEntry.Fld04 = lookupEntryDto.Fld04 ?? string.Empty;
			lookupEntry.Fld05 = lookupEntryDto.Fld05 ?? string.Empty;
			lookupEntry.Fld06 = lookupEntryDto.Fld06 ?? string.Empty;
			lookupEntry.Fld07 = lookupEntryDto.Fld07 ?? string.Empty;
			lookupEntry.Fld08 = lookupEntryDto.Fld08 ?? string.Empty;
			lookupEntry.Fld09 = lookupEntryDto.Fld09 ?? string.Empty;
			lookupEntry.Fld10 = lookupEntryDto.Fld10 ?? string.Empty;
			lookupEntry.Fld11 = lookupEntryDto.Fld11 ?? string.Empty;
			lookupEntry.Fld12 = lookupEntryDto.Fld12 ?? string.Empty;
			lookupEntry.Fld13 = lookupEntryDto.Fld13 ?? string.Empty;
			lookupEntry.Fld14 = lookupEntryDto.Fld14 ?? string.Empty;
			lookupEntry.Fld15 = lookupEntryDto.Fld15 ?? string.Empty;
			lookupEntry.Fld16 = lookupEntryDto.Fld16 ?? string.Empty;
			lookupEntry.Fld17 = lookupEntryDto.Fld17 ?? string.Empty;
			lookupEntry.Fld18 = lookupEntryDto.Fld18 ?? string.Empty;
			lookupEntry.Fld19 = lookupEntryDto.Fld19 ?? string.Empty;
			lookupEntry.Fld20 = lookupEntryDto.Fld20 ?? string.Empty;

			// The return value is the same reference that was passed in, which allows the call to
			// be chained.
			return lookupEntry;
		}
	}
}
