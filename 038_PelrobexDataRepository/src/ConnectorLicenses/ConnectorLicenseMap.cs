/*
 * Maps ConnectorLicense onto the CONLIC table: Assembly is a caller-assigned key, the text columns
 * are not-null with empty-string defaults, and a database-generated timestamp drives optimistic
 * locking.
 */
using FluentNHibernate.Mapping;
using System;

namespace Pelrobex.Data.Repository.ConnectorLicenses
{
    public class ConnectorLicenseMap : ClassMap<ConnectorLicense>
    {
        public const string TABLE_ID = "CONLIC";
        public const string FIELD_ASSEMBLY = "ASSEMBLY";
        public const string FIELD_LICENSEDTO = "LICENSETO";
        public const string FIELD_SERIAL = "SERIAL";
        public const string FIELD_ACTIVATION = "ACTIVATION";
        public const string FIELD_LOAD = "LOADASSEMBLY";
        public const string FIELD_VERSION = "Version";

        public ConnectorLicenseMap()
        {
            Table(TABLE_ID);

            // With GeneratedBy.Assigned NHibernate never creates the key, so Assembly must be set,
            // at most 60 characters, before the entity is saved.
            Id(x => x.Assembly)
                .Column(FIELD_ASSEMBLY)
                .Not.Nullable()
                .GeneratedBy.Assigned()
                .Length(60);
            
            Map(x => x.LicensedTo).Column(FIELD_LICENSEDTO).Not.Nullable().Length(60)
                .Default(string.Empty);
            Map(x => x.SerialNumber).Column(FIELD_SERIAL).Not.Nullable().Length(250)
                .Default(string.Empty);
            Map(x => x.Activation).Column(FIELD_ACTIVATION).Not.Nullable().Length(250)
                .Default(string.Empty);
            Map(x => x.Load).Column(FIELD_LOAD).Not.Nullable();
            // Generated.Always makes NHibernate read the version back after each insert and
            // update; UnsavedValue(null) treats an entity whose Version is still null as not yet
            // saved.
            Version(x => x.Version)
                .Column(FIELD_VERSION)
                .Generated.Always()
                .UnsavedValue(null)
                .Access.Property()
                .CustomSqlType("timestamp");

            // DynamicUpdate limits each UPDATE to the changed columns, while the version check
            // stops a stale copy from overwriting a newer row.
            DynamicUpdate();

            OptimisticLock.Version();
        }
    }
}
