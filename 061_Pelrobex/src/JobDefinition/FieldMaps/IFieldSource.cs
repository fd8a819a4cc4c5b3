/*
 * Lets field-map code ask whether a record's fields come from the parent transform and, if so,
 * fetch those fields.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.FieldMaps
{
   /// <summary>How a transform record's fields are sourced.</summary>
   public interface IFieldSource
   {
      bool                                 UsesParentFields(TransformDefinition transformDefinition, string recordId);
      IEnumerable<TransformRecordField>    ParentFields(TransformDefinition transformDefinition, string sourceRecordId);
   }
}
