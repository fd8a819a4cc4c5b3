/*
 * Maps integration instances to the job detail table with a key made of the integration id and the
 * tenant id. Their security entries, held in a separate table, are linked through both key
 * columns.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.Integration
{
  public class IntegrationInstanceMap : ClassMap<IntegrationInstance>
  {
    public const string TABLE_ID = "JOBDETAIL";
    public const string FIELD_ID = "JOBID";
    public const string FIELD_DESC = "JOBDESC";
    public const string FIELD_NEXT_INSTANCE_ID = "NEXTNO";
    public const string FIELD_CONFIG_FILE = "JOBCONFIG";
    public const string FIELD_PAUSED = "ISPAUSED";
    public const string FIELD_MAX_INSTANCES = "MAXINSTANCE";
    public const string FIELD_LAST_RUN = "LASTRUNDATE";
    public const string FIELD_TENANTID = "TENANTID";
    public const string FIELD_VERSION = "VERSION";

    /// <summary>
    /// These keys keep the same column order as the composite id, which the collection's key
    /// columns have to follow.
    /// </summary>
    private static readonly string[] FOREIGN_KEYS = { FIELD_ID, FIELD_TENANTID };

    public IntegrationInstanceMap()
    {
      Table(TABLE_ID);
      CompositeId()
        .KeyProperty(x => x.IntegrationId, FIELD_ID)
        .KeyProperty(x => x.TenantId, FIELD_TENANTID);
      Map(x => x.Description).Column(FIELD_DESC).Not.Nullable().Length(60);
      Map(x => x.NextInstance).Column(FIELD_NEXT_INSTANCE_ID).Not.Nullable();
      Map(x => x.ConfigurationFile).Column(FIELD_CONFIG_FILE).Not.Nullable().Length(255);
      Map(x => x.IsPaused).Column(FIELD_PAUSED).Not.Nullable();
      Map(x => x.MaxInstances).Column(FIELD_MAX_INSTANCES).Not.Nullable();
      Map(x => x.LastRunDate).Column(FIELD_LAST_RUN).Not.Nullable();
      // An extra-lazy set loaded by its own select. Inverse leaves the key columns to the child
      // side, and all-delete-orphan cascades saves and deletes to the entries and deletes any
      // entry removed from the set.
      HasMany(x => x.InternalIntegrationSecurity).ExtraLazyLoad().Fetch.Select().AsSet().KeyColumns.Add(FOREIGN_KEYS).Table("USERAUTH").Inverse().Cascade.AllDeleteOrphan();
      // Only changed columns are written. The changed columns' old values reject stale concurrent updates.
      DynamicUpdate();
      OptimisticLock.Dirty();
    }
  }
}
