/*
 * Maps WorkflowAttributeDefinition onto the WKFLOWATTRIBDEF table: a database identity key, a
 * natural key of parent workflow definition plus attribute id, a few descriptive columns and a
 * timestamp version for optimistic locking.
 */
using FluentNHibernate.Mapping;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Utils.Mappings
{
  public class WorkflowAttributeDefinitionMap: ClassMap<WorkflowAttributeDefinition>
  {
    public const string TABLE_ID = "WKFLOWATTRIBDEF";
    
    public const string FIELD_ID = "ID";
    public const string FIELD_DEF_ID = "WKFLOWDEFID";
    public const string FIELD_ATTRIBUTE_ID = "ATTRIBID";
    public const string FIELD_DESC = "DESCNOTE";
    public const string FIELD_VALUE = "VALUE";
    public const string FIELD_TYPE = "TYPE";
    public const string FIELD_DEFN = "DEFINITION";
    public const string FIELD_VERSION = "VERSION";
    
    public WorkflowAttributeDefinitionMap()
    {
      Table(TABLE_ID);

      // Identity means the database assigns Id on insert.
      Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Identity();
      // The pair of definition reference (foreign key WKFLOWDEFID) and AttributeId identifies an
      // attribute within its workflow definition; a generated schema puts a unique key on both
      // columns together.
      NaturalId()
        .Reference(x => x.WorkflowDefinition, FIELD_DEF_ID)
        .Property(x => x.AttributeId, FIELD_ATTRIBUTE_ID);
      Map(x => x.Description).Column(FIELD_DESC).Length(60);
      Map(x => x.DefaultValue).Column(FIELD_VALUE).Length(120);
      Map(x => x.Type).Column(FIELD_TYPE);
      Map(x => x.Definition).Column(FIELD_DEFN).Length(120);
      Version(X => X.Version).Column(FIELD_VERSION).Generated.Always().UnsavedValue(null).Access.Property().CustomSqlType("timestamp");
      
      DynamicUpdate();
      OptimisticLock.Version();
    }
  }
}
