/*
 * Tells FluentNHibernate how LookupTableEntity rows are stored: one table, a key the application
 * assigns, two required 60-character text columns, a show-key column, and twenty numbered slots of
 * four columns each. Each table and column name is a public constant, and the constructor passes
 * those constants to the fluent Table and Column calls, so every name is defined in one place.
 * FluentNHibernate builds the mapping by running the constructor. Updates list only the changed
 * columns. They guard against concurrent edits by comparing the loaded values of those columns.
 */
namespace Pelrobex.Utils.Mappings {

	using Pelrobex.Utils.Entities;
	
	using FluentNHibernate.Mapping;

	/// <summary>
	/// Deriving from ClassMap&lt;LookupTableEntity&gt; makes this the mapping for that entity. All
	/// the mapping work happens in the constructor, so besides the name constants the class holds
	/// nothing of its own.
	/// </summary>
	public class LookupTableMap : ClassMap<LookupTableEntity> {

		/// <summary>
		/// This table name goes to Table() in the constructor, so changing it points the entity at
		/// a different table.
		/// </summary>
		public const string TABLE_ID = "LOOKUPTABLES";
		public const string FIELD_ID = "LOOKUPID";
		/// <summary>
		/// These are the column names for the description, the value label and the show-key column,
		/// which the constructor maps right after the key.
		/// </summary>
		public const string FIELD_DESC = "LOOKUPDESC";
		public const string FIELD_VAL_DESC = "LKUPVALDESC";
		public const string FIELD_SHOW_KEY = "SHOWKEY";
		/// <summary>
		/// Each numbered slot from 01 to 20 has four columns that share its prefix. Going by the
		/// Map calls in the constructor, the bare name holds the enabled property, and the NAME,
		/// TYP and DEF suffixes hold the name, type and default-value properties.
		/// </summary>
		public const string FIELD_FLD01 = "FLD01";
		public const string FIELD_FLD01_NAME = "FLD01NAME";
		public const string FIELD_FLD01_TYP = "FLD01TYP";
		public const string FIELD_FLD01_DEF = "FLD01DEF";
		public const string FIELD_FLD02 = "FLD02";
		public const string FIELD_FLD02_NAME = "FLD02NAME";
		public const string FIELD_FLD02_TYP = "FLD02TYP";
		public const string FIELD_FLD02_DEF = "FLD02DEF";
		public const string FIELD_FLD03 = "FLD03";
		public const string FIELD_FLD03_NAME = "FLD03NAME";
		public const string FIELD_FLD03_TYP = "FLD03TYP";
		public const string FIELD_FLD03_DEF = "FLD03DEF";
		public const string FIELD_FLD04 = "FLD04";
		public const string FIELD_FLD04_NAME = "FLD04NAME";
		public const string FIELD_FLD04_TYP = "FLD04TYP";
		public const string FIELD_FLD04_DEF = "FLD04DEF";
		public const string FIELD_FLD05 = "FLD05";
		public const string FIELD_FLD05_NAME = "FLD05NAME";
		public const string FIELD_FLD05_TYP = "FLD05TYP";
		public const string FIELD_FLD05_DEF = "FLD05DEF";
		public const string FIELD_FLD06 = "FLD06";
		public const string FIELD_FLD06_NAME = "FLD06NAME";
		public const string FIELD_FLD06_TYP = "FLD06TYP";
		public const string FIELD_FLD06_DEF = "FLD06DEF";
		public const string FIELD_FLD07 = "FLD07";
		public const string FIELD_FLD07_NAME = "FLD07NAME";
		public const string FIELD_FLD07_TYP = "FLD07TYP";
		public const string FIELD_FLD07_DEF = "FLD07DEF";
		public const string FIELD_FLD08 = "FLD08";
		public const string FIELD_FLD08_NAME = "FLD08NAME";
		public const string FIELD_FLD08_TYP = "FLD08TYP";
		public const string FIELD_FLD08_DEF = "FLD08DEF";
		public const string FIELD_FLD09 = "FLD09";
		public const string FIELD_FLD09_NAME = "FLD09NAME";
		public const string FIELD_FLD09_TYP = "FLD09TYP";
		public const string FIELD_FLD09_DEF = "FLD09DEF";
		public const string FIELD_FLD10 = "FLD10";
		public const string FIELD_FLD10_NAME = "FLD10NAME";
		public const string FIELD_FLD10_TYP = "FLD10TYP";
		public const string FIELD_FLD10_DEF = "FLD10DEF";
		public const string FIELD_FLD11 = "FLD11";
		public const string FIELD_FLD11_NAME = "FLD11NAME";
		public const string FIELD_FLD11_TYP = "FLD11TYP";
		public const string FIELD_FLD11_DEF = "FLD11DEF";
		public const string FIELD_FLD12 = "FLD12";
		public const string FIELD_FLD12_NAME = "FLD12NAME";
		public const string FIELD_FLD12_TYP = "FLD12TYP";
		public const string FIELD_FLD12_DEF = "FLD12DEF";
		public const string FIELD_FLD13 = "FLD13";
		public const string FIELD_FLD13_NAME = "FLD13NAME";
		public const string FIELD_FLD13_TYP = "FLD13TYP";
		public const string FIELD_FLD13_DEF = "FLD13DEF";
		public const string FIELD_FLD14 = "FLD14";
		public const string FIELD_FLD14_NAME = "FLD14NAME";
		public const string FIELD_FLD14_TYP = "FLD14TYP";
		public const string FIELD_FLD14_DEF = "FLD14DEF";
		public const string FIELD_FLD15 = "FLD15";
		public const string FIELD_FLD15_NAME = "FLD15NAME";
		public const string FIELD_FLD15_TYP = "FLD15TYP";
		public const string FIELD_FLD15_DEF = "FLD15DEF";
		public const string FIELD_FLD16 = "FLD16";
		public const string FIELD_FLD16_NAME = "FLD16NAME";
		public const string FIELD_FLD16_TYP = "FLD16TYP";
		public const string FIELD_FLD16_DEF = "FLD16DEF";
		public const string FIELD_FLD17 = "FLD17";
		public const string FIELD_FLD17_NAME = "FLD17NAME";
		public const string FIELD_FLD17_TYP = "FLD17TYP";
		public const string FIELD_FLD17_DEF = "FLD17DEF";
		public const string FIELD_FLD18 = "FLD18";
		public const string FIELD_FLD18_NAME = "FLD18NAME";
		public const string FIELD_FLD18_TYP = "FLD18TYP";
		public const string FIELD_FLD18_DEF = "FLD18DEF";
		public const string FIELD_FLD19 = "FLD19";
		public const string FIELD_FLD19_NAME = "FLD19NAME";
		public const string FIELD_FLD19_TYP = "FLD19TYP";
		public const string FIELD_FLD19_DEF = "FLD19DEF";
		/// <summary>
		/// These four constants close the slot list. Any slot numbered past 20 needs its own
		/// constants here, because the constructor only maps names defined in this class.
		/// </summary>
		public const string FIELD_FLD20 = "FLD20";
		public const string FIELD_FLD20_NAME = "FLD20NAME";
		public const string FIELD_FLD20_TYP = "FLD20TYP";
		public const string FIELD_FLD20_DEF = "FLD20DEF";

		/// <summary>
		/// Every mapping is declared by calls on this instance, and FluentNHibernate reads them
		/// when it builds the NHibernate configuration.
		/// </summary>
		public LookupTableMap() {

			this.Table(LookupTableMap.TABLE_ID);

			// GeneratedBy.Assigned means NHibernate never produces the key, so LookupId must be
			// set before saving, and two lookups with the same value clash on the key. No Column
			// call is made here, so FluentNHibernate's default convention for the LookupId
			// property names the key column. Length(12) caps it at 12 characters in schema
			// generated from this map.
			this.Id(x => x.LookupId).Unique().Length(12).GeneratedBy.Assigned();
			// In generated schema this column is 60 characters, NOT NULL, and has a DDL default
			// that applies only when an INSERT omits the column. No dynamic insert is set, so
			// NHibernate lists every mapped column in its INSERT, and a null Description is
			// therefore not replaced by that default.
			this.Map(x => x.Description).Column(LookupTableMap.FIELD_DESC).Not.Nullable().Length(60).Default(string.Empty);
			// This column has the same constraints as the description: 60 characters, required,
			// and the same DDL default.
			this.Map(x => x.LookupValueLabel).Column(LookupTableMap.FIELD_VAL_DESC).Not.Nullable().Length(60).Default(string.Empty);
			// Only the column name is given here. The SQL type and nullability therefore come from
			// the ShowKey property's type and NHibernate's defaults.
			this.Map(x => x.ShowKey).Column(LookupTableMap.FIELD_SHOW_KEY);
			// Slot 01 is the pattern for all twenty slots. Its enabled column is required and has
			// no DDL default, so under the generated schema any row inserted without a value for
			// it fails.
			this.Map(x => x.Fld01Enabled).Column(LookupTableMap.FIELD_FLD01).Not.Nullable();
			// Unlike the required columns, the default-value and name columns are 50 characters
			// and nullable, so a slot may leave them null.
			this.Map(x => x.Fld01Def).Column(LookupTableMap.FIELD_FLD01_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld01Name).Column(LookupTableMap.FIELD_FLD01_NAME).Length(50).Nullable().Default(string.Empty);
			// The type column is required and has a DDL default of 0. Default puts its text into
			// the generated DDL as it stands, so that text must be a valid SQL literal for the
			// column's type.
			this.Map(x => x.Fld01Type).Column(LookupTableMap.FIELD_FLD01_TYP).Not.Nullable().Default("0");
			// Slots 02 to 20 repeat slot 01's four mappings, changing only the number. When
			// editing one slot, keep the lengths, nullability and defaults the same across all of
			// them.
			this.Map(x => x.Fld02Enabled).Column(LookupTableMap.FIELD_FLD02).Not.Nullable();
			this.Map(x => x.Fld02Def).Column(LookupTableMap.FIELD_FLD02_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld02Name).Column(LookupTableMap.FIELD_FLD02_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld02Type).Column(LookupTableMap.FIELD_FLD02_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld03Enabled).Column(LookupTableMap.FIELD_FLD03).Not.Nullable();
			this.Map(x => x.Fld03Def).Column(LookupTableMap.FIELD_FLD03_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld03Name).Column(LookupTableMap.FIELD_FLD03_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld03Type).Column(LookupTableMap.FIELD_FLD03_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld04Enabled).Column(LookupTableMap.FIELD_FLD04).Not.Nullable();
			this.Map(x => x.Fld04Def).Column(LookupTableMap.FIELD_FLD04_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld04Name).Column(LookupTableMap.FIELD_FLD04_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld04Type).Column(LookupTableMap.FIELD_FLD04_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld05Enabled).Column(LookupTableMap.FIELD_FLD05).Not.Nullable();
			this.Map(x => x.Fld05Def).Column(LookupTableMap.FIELD_FLD05_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld05Name).Column(LookupTableMap.FIELD_FLD05_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld05Type).Column(LookupTableMap.FIELD_FLD05_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld06Enabled).Column(LookupTableMap.FIELD_FLD06).Not.Nullable();
			this.Map(x => x.Fld06Def).Column(LookupTableMap.FIELD_FLD06_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld06Name).Column(LookupTableMap.FIELD_FLD06_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld06Type).Column(LookupTableMap.FIELD_FLD06_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld07Enabled).Column(LookupTableMap.FIELD_FLD07).Not.Nullable();
			this.Map(x => x.Fld07Def).Column(LookupTableMap.FIELD_FLD07_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld07Name).Column(LookupTableMap.FIELD_FLD07_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld07Type).Column(LookupTableMap.FIELD_FLD07_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld08Enabled).Column(LookupTableMap.FIELD_FLD08).Not.Nullable();
			this.Map(x => x.Fld08Def).Column(LookupTableMap.FIELD_FLD08_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld08Name).Column(LookupTableMap.FIELD_FLD08_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld08Type).Column(LookupTableMap.FIELD_FLD08_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld09Enabled).Column(LookupTableMap.FIELD_FLD09).Not.Nullable();
			this.Map(x => x.Fld09Def).Column(LookupTableMap.FIELD_FLD09_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld09Name).Column(LookupTableMap.FIELD_FLD09_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld09Type).Column(LookupTableMap.FIELD_FLD09_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld10Enabled).Column(LookupTableMap.FIELD_FLD10).Not.Nullable();
			this.Map(x => x.Fld10Def).Column(LookupTableMap.FIELD_FLD10_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld10Name).Column(LookupTableMap.FIELD_FLD10_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld10Type).Column(LookupTableMap.FIELD_FLD10_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld11Enabled).Column(LookupTableMap.FIELD_FLD11).Not.Nullable();
			this.Map(x => x.Fld11Def).Column(LookupTableMap.FIELD_FLD11_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld11Name).Column(LookupTableMap.FIELD_FLD11_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld11Type).Column(LookupTableMap.FIELD_FLD11_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld12Enabled).Column(LookupTableMap.FIELD_FLD12).Not.Nullable();
			this.Map(x => x.Fld12Def).Column(LookupTableMap.FIELD_FLD12_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld12Name).Column(LookupTableMap.FIELD_FLD12_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld12Type).Column(LookupTableMap.FIELD_FLD12_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld13Enabled).Column(LookupTableMap.FIELD_FLD13).Not.Nullable();
			this.Map(x => x.Fld13Def).Column(LookupTableMap.FIELD_FLD13_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld13Name).Column(LookupTableMap.FIELD_FLD13_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld13Type).Column(LookupTableMap.FIELD_FLD13_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld14Enabled).Column(LookupTableMap.FIELD_FLD14).Not.Nullable();
			this.Map(x => x.Fld14Def).Column(LookupTableMap.FIELD_FLD14_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld14Name).Column(LookupTableMap.FIELD_FLD14_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld14Type).Column(LookupTableMap.FIELD_FLD14_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld15Enabled).Column(LookupTableMap.FIELD_FLD15).Not.Nullable();
			this.Map(x => x.Fld15Def).Column(LookupTableMap.FIELD_FLD15_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld15Name).Column(LookupTableMap.FIELD_FLD15_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld15Type).Column(LookupTableMap.FIELD_FLD15_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld16Enabled).Column(LookupTableMap.FIELD_FLD16).Not.Nullable();
			this.Map(x => x.Fld16Def).Column(LookupTableMap.FIELD_FLD16_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld16Name).Column(LookupTableMap.FIELD_FLD16_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld16Type).Column(LookupTableMap.FIELD_FLD16_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld17Enabled).Column(LookupTableMap.FIELD_FLD17).Not.Nullable();
			this.Map(x => x.Fld17Def).Column(LookupTableMap.FIELD_FLD17_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld17Name).Column(LookupTableMap.FIELD_FLD17_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld17Type).Column(LookupTableMap.FIELD_FLD17_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld18Enabled).Column(LookupTableMap.FIELD_FLD18).Not.Nullable();
			this.Map(x => x.Fld18Def).Column(LookupTableMap.FIELD_FLD18_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld18Name).Column(LookupTableMap.FIELD_FLD18_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld18Type).Column(LookupTableMap.FIELD_FLD18_TYP).Not.Nullable().Default("0");
			this.Map(x => x.Fld19Enabled).Column(LookupTableMap.FIELD_FLD19).Not.Nullable();
			this.Map(x => x.Fld19Def).Column(LookupTableMap.FIELD_FLD19_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld19Name).Column(LookupTableMap.FIELD_FLD19_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld19Type).Column(LookupTableMap.FIELD_FLD19_TYP).Not.Nullable().Default("0");
			// Slot 20 ends the repetition. A new slot needs four constants above, four Map calls
			// here and matching properties on LookupTableEntity, because each lambda must name an
			// existing member or the class won't compile.
			this.Map(x => x.Fld20Enabled).Column(LookupTableMap.FIELD_FLD20).Not.Nullable();
			this.Map(x => x.Fld20Def).Column(LookupTableMap.FIELD_FLD20_DEF).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld20Name).Column(LookupTableMap.FIELD_FLD20_NAME).Length(50).Nullable().Default(string.Empty);
			this.Map(x => x.Fld20Type).Column(LookupTableMap.FIELD_FLD20_TYP).Not.Nullable().Default("0");

			// Dynamic update must stay on, because NHibernate accepts dirty optimistic locking
			// only when dynamic update is enabled and otherwise rejects the mapping when the
			// session factory is built. It also makes each UPDATE set only the columns that
			// changed since load. With about eighty mapped columns, a single edit therefore
			// doesn't rewrite the rest.
			this.DynamicUpdate();
			// Dirty locking makes the UPDATE's WHERE clause compare the loaded values of the
			// changed columns, as no version property is mapped. A stale write then touches zero rows and NHibernate
			// reports a stale-state failure rather than silently overwriting.
			this.OptimisticLock.Dirty();

		}
	}
}
