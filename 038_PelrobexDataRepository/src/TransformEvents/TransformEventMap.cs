using FluentNHibernate.Mapping;
using Pelrobex.Resources;
using System;

namespace Pelrobex.Data.Repository.TransformEvents
{
    /// <summary>
    /// Defines a single Transform event that has taken place.
    /// </summary>
    [Serializable]
    public class TransformEvent : Pelrobex.Data.Repository.OM.CRUDDomainObject<TransformEvent>
    {
        #region Constructors 
        /// <summary>
        /// Both constructors set the string ids to empty, so the not-null columns never receive
        /// null from a new event.
        /// </summary>
        public TransformEvent()
            : base()
        {
            Initialise();
        }

        public TransformEvent(Pelrobex.Data.Repository.OM.ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }
        #endregion

        #region Properties
        /// <summary>
        /// A unique Id, from a DB sequence.
        /// </summary>
        public virtual long Id { get; set; }

        /// <summary>
        /// The integration that was running when this event took place
        /// </summary>
        public virtual string IntegrationId { get; set; }

        /// <summary>
        /// The connector instance that actually did the work
        /// </summary>
        public virtual string InstanceId { get; set; }

        /// <summary>
        /// The ID of the transform processed for this event.
        /// </summary>
        public virtual string TransformId { get; set; }

        /// <summary>
        /// The type of transform actioned. Duplicates data from the associated transform
        /// config, but that's OK. We need a way of stating the direction of changes for
        /// reporting, and this is a simple and easy way to do it.
        /// </summary>
        public virtual TransformTypes TransformType { get; set; }

        /// <summary>
        /// The UTC timestamp when the transform was started
        /// </summary>
        public virtual DateTime Timestamp { get; set; }

        /// <summary>
        /// The number of items processed in the transform
        /// </summary>
        public virtual int Processed { get; set; }

        /// <summary>
        /// The number of items inserted from processing the transform
        /// </summary>
        public virtual int Inserted { get; set; }

        /// <summary>
        /// The number of items updated from processing the transform
        /// </summary>
        public virtual int Updated { get; set; }

        /// <summary>
        /// The number of items deleted from processing the transform
        /// </summary>
        public virtual int Deleted { get; set; }

        /// <summary>
        /// Any errors found from processing the transform
        /// </summary>
        public virtual int Errors { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Equality is based on Id alone, while the table key also includes TenantId. Two events
        /// with the same Id in different tenants therefore compare equal in memory.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<System.Reflection.PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            yield return this.GetType().GetProperty("Id");
        }
        /// <summary>
        /// Empty strings, not null, satisfy the Not.Nullable mappings for events that have not been
        /// filled in yet.
        /// </summary>
        private void Initialise()
        {
            IntegrationId = string.Empty;
            InstanceId = string.Empty;
            TransformId = string.Empty;
        }
        #endregion
    }

    /// <summary>
    /// Defines the ORM mapping for a TransformEvent object
    /// </summary>
    public class TransformEventMap : ClassMap<TransformEvent>
    {
        public const string TABLE_ID = "TRANSFORMEVENT";
        public const string FIELD_ID = "ID";
        public const string FIELD_INTEGRATION_ID = "INTEGRATIONID";
        public const string FIELD_INSTANCE_ID = "INSTANCEID";
        public const string FIELD_TRANSFORM_ID = "TRANSFORMID";
        public const string FIELD_TRANSFORM_TYPE = "TRANSFORMTYPE";
        public const string FIELD_TIMESTAMP = "TIMESTAMP";
        public const string FIELD_PROCESSED = "PROCESSED";
        public const string FIELD_INSERTED = "INSERTED";
        public const string FIELD_UPDATED = "UPDATED";
        public const string FIELD_DELETED = "DELETED";
        public const string FIELD_ERRORS = "ERRORS";
        public const string FIELD_TENANT_ID = "TENANTID";

        public TransformEventMap()
        {
            Table(TABLE_ID);

            // Id and TenantId together form the key. TenantId is not declared in this class and
            // comes from the CRUDDomainObject base.
            CompositeId()
                .KeyProperty(x => x.Id, FIELD_ID)
                .KeyProperty(x => x.TenantId, FIELD_TENANT_ID);

            // The lengths cap the stored ids: 40 for the integration and instance ids, and 20 for
            // the transform id. Longer values will not fit the columns.
            Map(x => x.IntegrationId)
                .Column(FIELD_INTEGRATION_ID)
                .Not.Nullable()
                .Length(40);
            Map(x => x.InstanceId)
                .Column(FIELD_INSTANCE_ID)
                .Not.Nullable()
                .Length(40);
            Map(x => x.TransformId)
                .Column(FIELD_TRANSFORM_ID)
                .Not.Nullable()
                .Length(20);
            Map(x => x.TransformType)
                .Column(FIELD_TRANSFORM_TYPE)
                .Not.Nullable();
            // The column does not convert time zones, so callers must write UTC for reports to
            // line up across events.
            Map(x => x.Timestamp)
                .Column(FIELD_TIMESTAMP)
                .Not.Nullable();
            // The counters are plain ints with no default. A new event records zero unless the run
            // sets them.
            Map(x => x.Processed)
                .Column(FIELD_PROCESSED)
                .Not.Nullable();
            Map(x => x.Inserted)
                .Column(FIELD_INSERTED)
                .Not.Nullable();
            Map(x => x.Updated)
                .Column(FIELD_UPDATED)
                .Not.Nullable();
            Map(x => x.Deleted)
                .Column(FIELD_DELETED)
                .Not.Nullable();
            Map(x => x.Errors)
                .Column(FIELD_ERRORS)
                .Not.Nullable();
        }
    }

}
