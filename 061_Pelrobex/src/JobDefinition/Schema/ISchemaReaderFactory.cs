/*
 * Says whether schema detection applies to a transform and, when it does, returns the detected
 * snapshot.
 */
namespace Pelrobex.JobDefinition.Schema
{
   public interface ISchemaReaderFactory
   {
      bool                                 CanDetect(TransformDefinition tfmDef);
      bool                                 IsValidSource(TransformDefinition tfmDef);
      SchemaSnapshot                       Detect(TransformDefinition tfmDef);
   }
}
