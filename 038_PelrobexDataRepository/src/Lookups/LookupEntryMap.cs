/*
 * Maps the LookupEntry entity to the LOOKUP table with FluentNHibernate. The table has a
 * three-part composite key, two 60-character and twenty 100-character non-null string columns,
 * dynamic updates and version-based optimistic locking. The public column-name constants are what
 * the constructor uses to name each column.
 */
#pragma warning disable 1591
namespace Pelrobex.Data.Repository.Lookups
{
	using FluentNHibernate.Mapping;

	public class LookupEntryMap : ClassMap<LookupEntry>
	{
		/// <summary>
		/// Table and column names. Changing one renames the column this mapping reads and writes,
		/// so each must match the database schema.
		/// </summary>
		public const string TABLE_ID = "LOOKUP";
		public const string FIELD_ID = "LOOKUPID";
		public const string FIELD_KEY = "LKUPKEY";
		public const string FIELD_RESULT = "LKUPRESULT";
		public const string FIELD_DESC = "LKUPDESC";
		public const string FIELD_FLD01 = "FLD01";
		public const string FIELD_FLD02 = "FLD02";
		public const string FIELD_FLD03 = "FLD03";
		public const string FIELD_FLD04 = "FLD04";
		public const string FIELD_FLD05 = "FLD05";
		public const string FIELD_FLD06 = "FLD06";
		public const string FIELD_FLD07 = "FLD07";
		public const string FIELD_FLD08 = "FLD08";
		public const string FIELD_FLD09 = "FLD09";
		public const string FIELD_FLD10 = "FLD10";
		public const string FIELD_FLD11 = "FLD11";
		public const string FIELD_FLD12 = "FLD12";
		public const string FIELD_FLD13 = "FLD13";
		public const string FIELD_FLD14 = "FLD14";
		public const string FIELD_FLD15 = "FLD15";
		public const string FIELD_FLD16 = "FLD16";
		public const string FIELD_FLD17 = "FLD17";
		public const string FIELD_FLD18 = "FLD18";
		public const string FIELD_FLD19 = "FLD19";
		public const string FIELD_FLD20 = "FLD20";
		public const string FIELD_TENANTID = "TENANTID";

		public LookupEntryMap()
		{
			Table(TABLE_ID);

			// A row is identified by LookupId, LookupKey and TenantId together, so the same id and
			// key can occur once per tenant. NHibernate compares composite keys through the
			// entity's Equals and GetHashCode.
			CompositeId()
				.KeyProperty(x => x.LookupId, FIELD_ID)
				.KeyProperty(x => x.LookupKey, FIELD_KEY)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);

			// Not.Nullable, Length and Default shape the column definition. LookupEntryMapper
			// turns null DTO strings into empty ones before saving, which keeps values in line
			// with these non-null columns.
			Map(x => x.LookupResult).Column(FIELD_RESULT).Not.Nullable().Length(60).Default(string.Empty);
			Map(x => x.Description).Column(FIELD_DESC).Not.Nullable().Length(60).Default(string.Empty);
			// Each of the twenty generic fields FLD01 to FLD20 is a non-null string of up to 100
			// characters that defaults to empty.
			Map(x => x.Fld01).Column(FIELD_FLD01).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld02).Column(FIELD_FLD02).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld03).Column(FIELD_FLD03).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld04).Column(FIELD_FLD04).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld05).Column(FIELD_FLD05).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld06).Column(FIELD_FLD06).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld07).Column(FIELD_FLD07).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld08).Column(FIELD_FLD08).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld09).Column(FIELD_FLD09).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld10).Column(FIELD_FLD10).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld11).Column(FIELD_FLD11).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld12).Column(FIELD_FLD12).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld13).Column(FIELD_FLD13).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld14).Column(FIELD_FLD14).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld15).Column(FIELD_FLD15).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld16).Column(FIELD_FLD16).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld17).Column(FIELD_FLD17).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld18).Column(FIELD_FLD18).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld19).Column(FIELD_FLD19).Length(100).Not.Nullable().Default(string.Empty);
			Map(x => x.Fld20).Column(FIELD_FLD20).Length(100).Not.Nullable().Default(string.Empty);

			// DynamicUpdate makes NHibernate emit UPDATE statements that set only the columns
			// whose values changed.
			DynamicUpdate();
			// Selects version-based optimistic locking, under which NHibernate checks a version
			// value when it updates a row.
			OptimisticLock.Version();
		}
	}
}
