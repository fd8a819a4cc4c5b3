/*
 * Maps WorkflowGroup onto WKFLOWGROUP: an assigned id of up to 12 characters, a description, a
 * template id, a template flag, attributes keyed by ATTRIBID, and a timestamp version with
 * optimistic locking.
 */
using Pelrobex.Utils.Entities;
using FluentNHibernate.Mapping;

namespace Pelrobex.Utils.Mappings
{
    public class WorkflowGroupMap : ClassMap<WorkflowGroup>
    {
        public const string TABLE_ID = "WKFLOWGROUP";
        public const string FIELD_ID = "GROUPID";
        public const string FIELD_GRP = "GROUPDESC";
        public const string FIELD_TEMPLATE = "TEMPLATE";
        public const string FIELD_IS_TEMPLATE = "ISTEMPLATE";
        public const string FIELD_VERSION = "VERSION";

        public WorkflowGroupMap()
        {
            Table(TABLE_ID);  
            Id(x => x.Id).Column(FIELD_ID).GeneratedBy.Assigned().Unique().Length(12);
            Map(x => x.Description).Column(FIELD_GRP).Length(60);
            Map(x => x.Template).Column(FIELD_TEMPLATE).Length(12);
            Map(x => x.IsTemplate).Column(FIELD_IS_TEMPLATE);

            // These attribute rows sit in WKFLOWATTRIBS, the table WorkflowRuleMap also uses, but
            // they are matched to the group through GROUPID. AllDeleteOrphan deletes any entry
            // removed from the map.
            HasMany(x => x.InternalAttributes).AsMap<string>("ATTRIBID")
                .Inverse().KeyColumn(FIELD_ID).Table("WKFLOWATTRIBS")
                .Cascade.AllDeleteOrphan();

            Version(X => X.Version)
                  .Column(FIELD_VERSION)
                  .Generated.Always()
                  .UnsavedValue(null)
                  .Access.Property()
                  .CustomSqlType("timestamp");
            DynamicUpdate();
            OptimisticLock.Version();
        }
    }
}
