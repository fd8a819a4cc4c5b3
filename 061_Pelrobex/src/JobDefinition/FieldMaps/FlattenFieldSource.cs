using Pelrobex.Resources;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.JobDefinition.FieldMaps
{
    /// <summary>
    /// Field source for the flatten transform: when the flatten filter uses a Flatten From option,
    /// the source record's fields live on the parent side of the transform and are merged in for display.
    /// </summary>
    class FlattenFieldSource : IFieldSource
    {
        public bool UsesParentFields(TransformDefinition transformDefinition, string recordId)
        {
            // The flatten walker decides which records take their rows from the parent transform.
            return FlattenFieldWalker.IsFlattenSourcedRecord(transformDefinition, recordId);
        }

        public System.Collections.Generic.IEnumerable<TransformRecordField> ParentFields(TransformDefinition transformDefinition, string sourceRecordId)
        {
            JobDefinition jobDefinition = transformDefinition.JobDefinition;
            // This builds a new, detached definition used only as a container for the flattened
            // parent fields. The transform's real record is not changed.
            TransformRecordDefinition fields = new TransformRecordDefinition(jobDefinition.XmlHelper, transformDefinition);
            string flattenFrom = transformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT);
            TransformDefinition parentTransformDefinition = jobDefinition.TransformDefinition(transformDefinition.ParentId);
            // With no flatten-from option, the container stays empty, so the record shows no rows.
            if (flattenFrom != string.Empty)
            {
                // The option value is used as a record id on the parent transform.
                TransformRecordDefinition fromRecordDefinition = parentTransformDefinition.RecordDefById(flattenFrom);
                FlattenFieldWalker.AddFlattenedFields(fields, parentTransformDefinition, fromRecordDefinition, flattenFrom);
            }
            return fields;
        }
    }
}
