/*
 * Maps lookup-table definitions onto the LOOKUPTABLES table for NHibernate through
 * FluentNHibernate's ClassMap. Each row is identified by a lookup id together with a tenant id. It
 * carries two labels, a show-key flag and twenty numbered field slots of four columns each, and
 * owns a dictionary of authorisation rows stored in LOOKUPSEC keyed by JOBID. All mapping work
 * happens in the constructor, which FluentNHibernate runs when it builds the configuration; the
 * column-name constants are public, so the same names can be used outside this mapping. Updates
 * write only the changed columns and use those columns' loaded values as the optimistic
 * concurrency check.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Data.Repository.LookupAuthorisations;

namespace Pelrobex.Data.Repository.Lookups
{
    using System;
    using Pelrobex.Data.Model;

    /// <summary>
    /// Describes how LookupTableEntity is persisted; it holds no runtime state of its own beyond
    /// the foreign-key column list built in the constructor.
    /// </summary>
    public class LookupTableMap : ClassMap<LookupTableEntity>
    {
        public const String TABLE_ID = "LOOKUPTABLES";

        /// <summary>
        /// First half of the composite key, and also the first column the LOOKUPSEC collection uses
        /// to point back at its owning lookup row.
        /// </summary>
        public const String FIELD_ID = "LOOKUPID";
        public const String FIELD_DESC = "LOOKUPDESC";
        /// <summary>
        /// Column for the LookupValueLabel property; like the description it is limited to 60
        /// characters and declared not null.
        /// </summary>
        public const String FIELD_VAL_DESC = "LKUPVALDESC";
        /// <summary>
        /// Mapped with no length, nullability or default, so these column settings are left to
        /// NHibernate's type defaults and any conventions.
        /// </summary>
        public const String FIELD_SHOW_KEY = "SHOWKEY";

        /// <summary>
        /// Slot 01 of twenty identical slots: the bare name holds the enabled flag, and the NAME,
        /// TYP and DEF suffixes hold the slot's name, type and default value. Adding a slot means
        /// adding four constants here and four Map calls below.
        /// </summary>
        public const String FIELD_FLD01 = "FLD01";
        public const String FIELD_FLD01_NAME = "FLD01NAME";
        public const String FIELD_FLD01_TYP = "FLD01TYP";
        public const String FIELD_FLD01_DEF = "FLD01DEF";
        public const String FIELD_FLD02 = "FLD02";
        public const String FIELD_FLD02_NAME = "FLD02NAME";
        public const String FIELD_FLD02_TYP = "FLD02TYP";
        public const String FIELD_FLD02_DEF = "FLD02DEF";
        public const String FIELD_FLD03 = "FLD03";
        public const String FIELD_FLD03_NAME = "FLD03NAME";
        public const String FIELD_FLD03_TYP = "FLD03TYP";
        public const String FIELD_FLD03_DEF = "FLD03DEF";
        public const String FIELD_FLD04 = "FLD04";
        public const String FIELD_FLD04_NAME = "FLD04NAME";
        public const String FIELD_FLD04_TYP = "FLD04TYP";
        public const String FIELD_FLD04_DEF = "FLD04DEF";
        public const String FIELD_FLD05 = "FLD05";
        public const String FIELD_FLD05_NAME = "FLD05NAME";
        public const String FIELD_FLD05_TYP = "FLD05TYP";
        public const String FIELD_FLD05_DEF = "FLD05DEF";
        public const String FIELD_FLD06 = "FLD06";
        public const String FIELD_FLD06_NAME = "FLD06NAME";
        public const String FIELD_FLD06_TYP = "FLD06TYP";
        public const String FIELD_FLD06_DEF = "FLD06DEF";
        public const String FIELD_FLD07 = "FLD07";
        public const String FIELD_FLD07_NAME = "FLD07NAME";
        public const String FIELD_FLD07_TYP = "FLD07TYP";
        public const String FIELD_FLD07_DEF = "FLD07DEF";
        public const String FIELD_FLD08 = "FLD08";
        public const String FIELD_FLD08_NAME = "FLD08NAME";
        public const String FIELD_FLD08_TYP = "FLD08TYP";
        public const String FIELD_FLD08_DEF = "FLD08DEF";
        public const String FIELD_FLD09 = "FLD09";
        public const String FIELD_FLD09_NAME = "FLD09NAME";
        public const String FIELD_FLD09_TYP = "FLD09TYP";
        public const String FIELD_FLD09_DEF = "FLD09DEF";
        public const String FIELD_FLD10 = "FLD10";
        public const String FIELD_FLD10_NAME = "FLD10NAME";
        public const String FIELD_FLD10_TYP = "FLD10TYP";
        public const String FIELD_FLD10_DEF = "FLD10DEF";
        public const String FIELD_FLD11 = "FLD11";
        public const String FIELD_FLD11_NAME = "FLD11NAME";
        public const String FIELD_FLD11_TYP = "FLD11TYP";
        public const String FIELD_FLD11_DEF = "FLD11DEF";
        public const String FIELD_FLD12 = "FLD12";
        public const String FIELD_FLD12_NAME = "FLD12NAME";
        public const String FIELD_FLD12_TYP = "FLD12TYP";
        public const String FIELD_FLD12_DEF = "FLD12DEF";
        public const String FIELD_FLD13 = "FLD13";
        public const String FIELD_FLD13_NAME = "FLD13NAME";
        public const String FIELD_FLD13_TYP = "FLD13TYP";
        public const String FIELD_FLD13_DEF = "FLD13DEF";
        public const String FIELD_FLD14 = "FLD14";
        public const String FIELD_FLD14_NAME = "FLD14NAME";
        public const String FIELD_FLD14_TYP = "FLD14TYP";
        public const String FIELD_FLD14_DEF = "FLD14DEF";
        public const String FIELD_FLD15 = "FLD15";
        public const String FIELD_FLD15_NAME = "FLD15NAME";
        public const String FIELD_FLD15_TYP = "FLD15TYP";
        public const String FIELD_FLD15_DEF = "FLD15DEF";
        public const String FIELD_FLD16 = "FLD16";
        public const String FIELD_FLD16_NAME = "FLD16NAME";
        public const String FIELD_FLD16_TYP = "FLD16TYP";
        public const String FIELD_FLD16_DEF = "FLD16DEF";
        public const String FIELD_FLD17 = "FLD17";
        public const String FIELD_FLD17_NAME = "FLD17NAME";
        public const String FIELD_FLD17_TYP = "FLD17TYP";
        public const String FIELD_FLD17_DEF = "FLD17DEF";
        public const String FIELD_FLD18 = "FLD18";
        public const String FIELD_FLD18_NAME = "FLD18NAME";
        public const String FIELD_FLD18_TYP = "FLD18TYP";
        public const String FIELD_FLD18_DEF = "FLD18DEF";
        public const String FIELD_FLD19 = "FLD19";
        public const String FIELD_FLD19_NAME = "FLD19NAME";
        public const String FIELD_FLD19_TYP = "FLD19TYP";
        public const String FIELD_FLD19_DEF = "FLD19DEF";
        public const String FIELD_FLD20 = "FLD20";
        public const String FIELD_FLD20_NAME = "FLD20NAME";
        public const String FIELD_FLD20_TYP = "FLD20TYP";
        public const String FIELD_FLD20_DEF = "FLD20DEF";
        /// <summary>
        /// Second half of the composite key, so the same lookup id can exist once per tenant.
        /// </summary>
        public const String FIELD_TENANTID = "TENANTID";

        /// <summary>
        /// Column list shared by the collection mapping below; its order must match the order of
        /// the composite key parts, or the LOOKUPSEC key would be paired with the wrong columns.
        /// </summary>
        private string[] FOREIGN_KEYS;

        public LookupTableMap()
        {
            // Filled before HasMany runs further down, because the collection mapping reads this
            // array when it is declared; moving this line below the HasMany call would hand the
            // mapping a null array.
            FOREIGN_KEYS = new[] {FIELD_ID, FIELD_TENANTID};
            
            Table(TABLE_ID);
            // Two key properties make a composite identifier, so a row is found only when both the
            // lookup id and the tenant id match, for example the same LOOKUPID under two TENANTID
            // values gives two distinct entities.
            CompositeId()
                .KeyProperty(x => x.LookupId, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);
            // Default only affects generated schema DDL. Dynamic insert is not enabled, so every
            // mapped column is sent on insert, and a null Description is written as null into a
            // not-null column rather than falling back to the empty string.
            Map(x => x.Description).Column(FIELD_DESC).Not.Nullable().Length(60).Default(String.Empty);
            Map(x => x.LookupValueLabel).Column(FIELD_VAL_DESC).Not.Nullable().Length(60).Default(String.Empty);
            // No constraints are given here, unlike the other non-key columns, so ShowKey accepts
            // whatever the property type and database allow.
            Map(x => x.ShowKey).Column(FIELD_SHOW_KEY);

            // The enabled flag of each slot is declared not null and has no default, so every
            // insert must supply a value for it.
            Map(x => x.Fld01Enabled).Column(FIELD_FLD01).Not.Nullable();
            // Default and name columns are nullable and limited to 50 characters; the empty-string
            // default again matters only for generated schema, not for values NHibernate inserts.
            Map(x => x.Fld01Def).Column(FIELD_FLD01_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld01Name).Column(FIELD_FLD01_NAME).Length(50).Nullable().Default(String.Empty);
            // The default is passed as the string "0" because FluentNHibernate writes it verbatim
            // into the column's DEFAULT clause of generated DDL; the type column itself is not
            // null.
            Map(x => x.Fld01Type).Column(FIELD_FLD01_TYP).Not.Nullable().Default("0");
            // Slots 02 to 20 repeat the slot 01 pattern exactly, one constant set per slot, so any
            // change to one slot's column rules should normally be applied to all twenty.
            Map(x => x.Fld02Enabled).Column(FIELD_FLD02).Not.Nullable();
            Map(x => x.Fld02Def).Column(FIELD_FLD02_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld02Name).Column(FIELD_FLD02_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld02Type).Column(FIELD_FLD02_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld03Enabled).Column(FIELD_FLD03).Not.Nullable();
            Map(x => x.Fld03Def).Column(FIELD_FLD03_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld03Name).Column(FIELD_FLD03_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld03Type).Column(FIELD_FLD03_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld04Enabled).Column(FIELD_FLD04).Not.Nullable();
            Map(x => x.Fld04Def).Column(FIELD_FLD04_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld04Name).Column(FIELD_FLD04_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld04Type).Column(FIELD_FLD04_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld05Enabled).Column(FIELD_FLD05).Not.Nullable();
            Map(x => x.Fld05Def).Column(FIELD_FLD05_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld05Name).Column(FIELD_FLD05_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld05Type).Column(FIELD_FLD05_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld06Enabled).Column(FIELD_FLD06).Not.Nullable();
            Map(x => x.Fld06Def).Column(FIELD_FLD06_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld06Name).Column(FIELD_FLD06_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld06Type).Column(FIELD_FLD06_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld07Enabled).Column(FIELD_FLD07).Not.Nullable();
            Map(x => x.Fld07Def).Column(FIELD_FLD07_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld07Name).Column(FIELD_FLD07_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld07Type).Column(FIELD_FLD07_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld08Enabled).Column(FIELD_FLD08).Not.Nullable();
            Map(x => x.Fld08Def).Column(FIELD_FLD08_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld08Name).Column(FIELD_FLD08_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld08Type).Column(FIELD_FLD08_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld09Enabled).Column(FIELD_FLD09).Not.Nullable();
            Map(x => x.Fld09Def).Column(FIELD_FLD09_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld09Name).Column(FIELD_FLD09_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld09Type).Column(FIELD_FLD09_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld10Enabled).Column(FIELD_FLD10).Not.Nullable();
            Map(x => x.Fld10Def).Column(FIELD_FLD10_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld10Name).Column(FIELD_FLD10_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld10Type).Column(FIELD_FLD10_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld11Enabled).Column(FIELD_FLD11).Not.Nullable();
            Map(x => x.Fld11Def).Column(FIELD_FLD11_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld11Name).Column(FIELD_FLD11_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld11Type).Column(FIELD_FLD11_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld12Enabled).Column(FIELD_FLD12).Not.Nullable();
            Map(x => x.Fld12Def).Column(FIELD_FLD12_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld12Name).Column(FIELD_FLD12_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld12Type).Column(FIELD_FLD12_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld13Enabled).Column(FIELD_FLD13).Not.Nullable();
            Map(x => x.Fld13Def).Column(FIELD_FLD13_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld13Name).Column(FIELD_FLD13_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld13Type).Column(FIELD_FLD13_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld14Enabled).Column(FIELD_FLD14).Not.Nullable();
            Map(x => x.Fld14Def).Column(FIELD_FLD14_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld14Name).Column(FIELD_FLD14_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld14Type).Column(FIELD_FLD14_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld15Enabled).Column(FIELD_FLD15).Not.Nullable();
            Map(x => x.Fld15Def).Column(FIELD_FLD15_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld15Name).Column(FIELD_FLD15_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld15Type).Column(FIELD_FLD15_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld16Enabled).Column(FIELD_FLD16).Not.Nullable();
            Map(x => x.Fld16Def).Column(FIELD_FLD16_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld16Name).Column(FIELD_FLD16_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld16Type).Column(FIELD_FLD16_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld17Enabled).Column(FIELD_FLD17).Not.Nullable();
            Map(x => x.Fld17Def).Column(FIELD_FLD17_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld17Name).Column(FIELD_FLD17_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld17Type).Column(FIELD_FLD17_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld18Enabled).Column(FIELD_FLD18).Not.Nullable();
            Map(x => x.Fld18Def).Column(FIELD_FLD18_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld18Name).Column(FIELD_FLD18_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld18Type).Column(FIELD_FLD18_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld19Enabled).Column(FIELD_FLD19).Not.Nullable();
            Map(x => x.Fld19Def).Column(FIELD_FLD19_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld19Name).Column(FIELD_FLD19_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld19Type).Column(FIELD_FLD19_TYP).Not.Nullable().Default("0");
            Map(x => x.Fld20Enabled).Column(FIELD_FLD20).Not.Nullable();
            Map(x => x.Fld20Def).Column(FIELD_FLD20_DEF).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld20Name).Column(FIELD_FLD20_NAME).Length(50).Nullable().Default(String.Empty);
            Map(x => x.Fld20Type).Column(FIELD_FLD20_TYP).Not.Nullable().Default("0");
            // The authorisations form a dictionary keyed by the LOOKUPSEC JOBID column, joined
            // back to this row on LOOKUPID and TENANTID. Since the key is a dictionary key, a
            // lookup holds at most one entry per JOBID string. Inverse means this side does not
            // write the key columns, so each LookupAuthorisation must carry them through its own
            // mapping. AllDeleteOrphan saves, updates and deletes entries together with the lookup
            // and deletes a LOOKUPSEC row once its entry is removed from the dictionary.
            HasMany<LookupAuthorisation>(x => x.InternalLookupAuthorisation)
                .AsMap<string>("JOBID")
                .KeyColumns.Add(FOREIGN_KEYS)
                .Table("LOOKUPSEC")
                .Inverse()
                .Cascade.AllDeleteOrphan();

            // Dynamic update makes each UPDATE list only the changed columns; NHibernate needs
            // this setting for dirty optimistic locking, so it cannot be removed while
            // OptimisticLock.Dirty stays.
            DynamicUpdate();
            // No version property is mapped, so dirty locking compares the loaded values of the
            // changed columns, and a stale concurrent update fails instead of overwriting.
            OptimisticLock.Dirty();
        }
    }
}
