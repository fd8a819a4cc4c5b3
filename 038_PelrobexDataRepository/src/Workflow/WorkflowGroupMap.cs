/*
 * Maps WorkflowGroup onto WKFLOWGROUP with an application-assigned key of up to 12 characters, and
 * keeps its attributes in WKFLOWATTRIBS as a dictionary.
 */
using FluentNHibernate.Mapping;
using System;

namespace Pelrobex.Data.Repository.Workflow
{
    public class WorkflowGroupMap : ClassMap<WorkflowGroup>
    {
        public const String TABLE_ID      = "WKFLOWGROUP";
        public const String FIELD_ID      = "GROUPID";
        public const String FIELD_GRP     = "GROUPDESC";
        public const String FIELD_TEMPLATE = "TEMPLATE";
        public const String FIELD_IS_TEMPLATE = "ISTEMPLATE";
        public const String FIELD_VERSION = "VERSION";
        public const String FIELD_TENANTID = "TENANTID";

        public WorkflowGroupMap()
        {
            Table(TABLE_ID);

            // Assigned means NHibernate inserts whatever Id the caller set, so Id must be filled
            // in, at most 12 characters, before saving.
            Id(      x => x.Id,        FIELD_ID).Column(FIELD_ID).GeneratedBy.Assigned().Unique().Length(12);
            Map(     x => x.Description, FIELD_GRP).Column(FIELD_GRP).Length(60);
            Map(     x => x.Template,  FIELD_TEMPLATE).Column(FIELD_TEMPLATE).Length(12);
            Map(     x => x.IsTemplate,  FIELD_IS_TEMPLATE).Column(FIELD_IS_TEMPLATE);

            // Each WKFLOWATTRIBS row joins on GROUPID and is keyed in the dictionary by its
            // ATTRIBID. Inverse leaves that join to the attribute rows, and entries removed from
            // the map are deleted.
            HasMany<WorkflowAttribute>(x => x.InternalAttributes ).AsMap<string>("ATTRIBID").KeyColumn(FIELD_ID).Table("WKFLOWATTRIBS").Inverse().Cascade.AllDeleteOrphan();
            
            Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue("undefined").Access.Property().CustomSqlType("timestamp");
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
