#region Using Directives

using Pelrobex.Utils.Entities;

#endregion

namespace Pelrobex.Utils.Mappings {
    /// <summary>
    /// NHibernate ORM mapping class for <see cref="LookupEntry" />.
    /// </summary>
    public class LookupEntryMap : FluentNHibernate.Mapping.ClassMap<LookupEntry> {
        #region Tables

        /// <summary>
        /// Table identifier for main table.
        /// </summary>
        public const string TABLE_ID = "LOOKUP";

        #endregion

        #region Columns

        /// <summary>
        /// Column name for lookup identifier.
        /// </summary>
        public const string FIELD_ID = "LOOKUPID";

        /// <summary>
        /// Column name for lookup key.
        /// </summary>
        public const string FIELD_KEY = "LKUPKEY";

        /// <summary>
        /// Column name for lookup result.
        /// </summary>
        public const string FIELD_RESULT = "LKUPRESULT";

        /// <summary>
        /// Column name for lookup description.
        /// </summary>
        public const string FIELD_DESC = "LKUPDESC";

        /// <summary>
        /// Column name for extra field 01.
        /// </summary>
        public const string FIELD_FLD01 = "FLD01";

        /// <summary>
        /// Column name for extra field 02.
        /// </summary>
        public const string FIELD_FLD02 = "FLD02";

        /// <summary>
        /// Column name for extra field 03.
        /// </summary>
        public const string FIELD_FLD03 = "FLD03";

        /// <summary>
        /// Column name for extra field 04.
        /// </summary>
        public const string FIELD_FLD04 = "FLD04";

        /// <summary>
        /// Column name for extra field 05.
        /// </summary>
        public const string FIELD_FLD05 = "FLD05";

        /// <summary>
        /// Column name for extra field 06.
        /// </summary>
        public const string FIELD_FLD06 = "FLD06";

        /// <summary>
        /// Column name for extra field 07.
        /// </summary>
        public const string FIELD_FLD07 = "FLD07";

        /// <summary>
        /// Column name for extra field 08.
        /// </summary>
        public const string FIELD_FLD08 = "FLD08";

        /// <summary>
        /// Column name for extra field 09.
        /// </summary>
        public const string FIELD_FLD09 = "FLD09";

        /// <summary>
        /// Column name for extra field 10.
        /// </summary>
        public const string FIELD_FLD10 = "FLD10";

        /// <summary>
        /// Column name for extra field 11.
        /// </summary>
        public const string FIELD_FLD11 = "FLD11";

        /// <summary>
        /// Column name for extra field 12.
        /// </summary>
        public const string FIELD_FLD12 = "FLD12";

        /// <summary>
        /// Column name for extra field 13.
        /// </summary>
        public const string FIELD_FLD13 = "FLD13";

        /// <summary>
        /// Column name for extra field 14.
        /// </summary>
        public const string FIELD_FLD14 = "FLD14";

        /// <summary>
        /// Column name for extra field 15.
        /// </summary>
        public const string FIELD_FLD15 = "FLD15";

        /// <summary>
        /// Column name for extra field 16.
        /// </summary>
        public const string FIELD_FLD16 = "FLD16";

        /// <summary>
        /// Column name for extra field 17.
        /// </summary>
        public const string FIELD_FLD17 = "FLD17";

        /// <summary>
        /// Column name for extra field 18.
        /// </summary>
        public const string FIELD_FLD18 = "FLD18";

        /// <summary>
        /// Column name for extra field 19.
        /// </summary>
        public const string FIELD_FLD19 = "FLD19";

        /// <summary>
        /// Column name for extra field 20.
        /// </summary>
        public const string FIELD_FLD20 = "FLD20";

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LookupEntryMap" /> class.
        /// </summary>
        public LookupEntryMap() {
            // Rows of the lookup table are read and written only through this mapping, so the
            // table name here has to match the deployed schema exactly.
            this.Table(TABLE_ID);

            // The identity is the pair of lookup identifier and lookup key, so one identifier can
            // hold many keys and only a repeated pair counts as a duplicate. NHibernate compares
            // composite keys through the entity's Equals and GetHashCode, so those must cover both
            // key properties.
            this.CompositeId()
                .KeyProperty(x => x.LookupId, FIELD_ID)
                .KeyProperty(x => x.LookupKey, FIELD_KEY);

            // Result and description are capped at 60 characters and the other text columns at
            // 100. The column default is an empty string rather than null, so readers can treat an
            // unset field as empty text.
            this.Map(x => x.LookupResult).Column(FIELD_RESULT).Not.Nullable().Length(60).Default(string.Empty);
            this.Map(x => x.Description).Column(FIELD_DESC).Not.Nullable().Length(60).Default(string.Empty);
            // The twenty extra fields share one rule: not nullable, length 100 and an empty-string
            // default. A new field added to this run should follow the same rule, or rows written
            // elsewhere with the column left out will not match what the entity expects.
            this.Map(x => x.Fld01).Column(FIELD_FLD01).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld02).Column(FIELD_FLD02).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld03).Column(FIELD_FLD03).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld04).Column(FIELD_FLD04).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld05).Column(FIELD_FLD05).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld06).Column(FIELD_FLD06).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld07).Column(FIELD_FLD07).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld08).Column(FIELD_FLD08).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld09).Column(FIELD_FLD09).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld10).Column(FIELD_FLD10).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld11).Column(FIELD_FLD11).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld12).Column(FIELD_FLD12).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld13).Column(FIELD_FLD13).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld14).Column(FIELD_FLD14).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld15).Column(FIELD_FLD15).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld16).Column(FIELD_FLD16).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld17).Column(FIELD_FLD17).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld18).Column(FIELD_FLD18).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld19).Column(FIELD_FLD19).Length(100).Not.Nullable().Default(string.Empty);
            this.Map(x => x.Fld20).Column(FIELD_FLD20).Length(100).Not.Nullable().Default(string.Empty);

            // Dynamic update writes only the columns that changed, so an edit to one extra field
            // does not rewrite the other twenty-odd columns.
            this.DynamicUpdate();
            // Optimistic locking by version makes a concurrent update of the same row fail rather
            // than silently overwrite it. This entity maps no version property here, so the check
            // depends on a version being mapped for it.
            this.OptimisticLock.Version();
        }

        #endregion
    }
}
