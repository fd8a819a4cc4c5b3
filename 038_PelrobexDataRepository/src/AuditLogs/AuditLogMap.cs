/*
 * Maps AuditLog onto the AUDITLOG table with FluentNHibernate. Rows are keyed by the pair of Id
 * and TenantId, every other column is non-nullable, and most text columns have a fixed maximum
 * length.
 */
using FluentNHibernate.Mapping;

namespace Pelrobex.Data.Repository.AuditLogs
{
    // ReSharper disable once UnusedType.Global
    public class AuditLogMap : ClassMap<AuditLog>
    {
        #region Const declarations    
        
        public const string TABLE_ID = "AUDITLOG";

        public const string FIELD_ID = "ID";
        public const string FIELD_INSTANCE_ID = "INSTANCEID";
        public const string FIELD_LOGTYPE = "LOGTYPE";
        public const string FIELD_PROCESSID = "PROCESSID";
        /// <summary>
        /// The column names do not follow the property names: ProcessDate is stored in TIMESTAMP
        /// and ErrorReason in RESULTREASON, so search by these constants and not by property name.
        /// </summary>
        public const string FIELD_TIMESTAMP = "TIMESTAMP";
        public const string FIELD_RESULTCODE = "RESULTCODE";
        public const string FIELD_RESULT_REASON = "RESULTREASON";
        public const string FIELD_TFORM_ID = "TFORMID";
        public const string FIELD_SOURCE = "SOURCE";
        public const string FIELD_TENANTID = "TENANTID";

        #endregion

        public AuditLogMap()
        {
            Table(TABLE_ID);

            // With this composite key, a row is identified by Id together with TenantId, so the
            // same Id may appear under different tenants.
            CompositeId().KeyProperty(x => x.Id, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANTID);
            Map(x => x.InstanceId).Column(FIELD_INSTANCE_ID).Not.Nullable();
            Map(x => x.LogType).Column(FIELD_LOGTYPE).Not.Nullable();
            Map(x => x.ProcessId).Column(FIELD_PROCESSID).Not.Nullable().Length(40);
            Map(x => x.ResultCode).Column(FIELD_RESULTCODE).Not.Nullable().Length(64);
            Map(x => x.TransformId).Column(FIELD_TFORM_ID).Not.Nullable().Length(20);
            Map(x => x.Source).Column(FIELD_SOURCE).Not.Nullable().Length(120);
            // Unlike the capped columns above (40, 64, 20 and 120 characters), ErrorReason is
            // given int.MaxValue as its length, so no practical size limit is set on it.
            Map(x => x.ErrorReason).Column(FIELD_RESULT_REASON).Not.Nullable().Length(int.MaxValue);
            Map(x => x.ProcessDate).Column(FIELD_TIMESTAMP).Not.Nullable();
        }
    }
}
