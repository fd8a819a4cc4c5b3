/*
 * Field source in which every record reuses the parent transform's record with the same id.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.FieldMaps
{
   public class SystemConnectorFieldSource : IFieldSource
   {
      public bool                          UsesParentFields(TransformDefinition transformDefinition, string recordId)
      {
         // Every record counts as parent-sourced, whatever its id.
         return true;
      }

      public IEnumerable<TransformRecordField> ParentFields(TransformDefinition  transformDefinition,
                                                            string               sourceRecordId)
      {
         // The record with the same id in the parent transform supplies the fields.
         return transformDefinition.ParentTransform.RecordDefById(sourceRecordId);
      }
   }
}
