/*
 * Maps CounterKey to the CTRKEYS table with NHibernate, using a three-part composite key. The map
 * also sets up a version column that the database generates for optimistic locking.
 */
using System;


using FluentNHibernate.Mapping;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.Counters;

public class CounterKeyMap : ClassMap<CounterKey>
{
    public const string TABLE_ID = "CTRKEYS";
    public const string FIELD_ID = "ID";
    public const string FIELD_COUNTER_ID = "COUNTERID";
    public const string FIELD_KEY = "CTRKEY";
    public const string FIELD_NEXT_VALUE = "NEXTNUM";
    public const string FIELD_VERSION = "VERSION";
    public const string FIELD_TENANTID = "TENANTID";
    
    public CounterKeyMap()
    {
        Table(TABLE_ID);

        // The key of a row is counter, tenant and key, as the table's primary key is.
        CompositeId()
            .KeyProperty(x => x.CounterId, FIELD_COUNTER_ID)
            .KeyProperty(x => x.TenantId, FIELD_TENANTID)
            .KeyProperty(x => x.Key, FIELD_KEY);
        // NEXTNUM is required, so a row cannot be written without a next value.
        Map(x => x.NextValue).Column(FIELD_NEXT_VALUE).Not.Nullable();
        
        // The database fills the version as a timestamp on each write. A null Version marks the
        // entity as not yet saved.
        Version(x => x.Version).Column(FIELD_VERSION).Generated.Always()
            .UnsavedValue(null)
            .Access.Property()
            .CustomSqlType("timestamp");
        // Updates send only the columns that changed instead of the whole row.
        DynamicUpdate();
        // Each update checks the version column, so a row changed by someone else since it was
        // loaded makes the write fail.
        OptimisticLock.Version();

    }
}
