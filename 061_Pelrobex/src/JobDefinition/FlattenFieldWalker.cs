using System;

using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    internal static class FlattenFieldWalker
    {
        /// <summary>
        /// Copies every field of incomingRecDef, then recurses into its child records, into
        /// resultRecDef. A name already present is prefixed with the source record id, so field
        /// "Amount" from record "Line" becomes "Line_Amount".
        /// </summary>
        internal static void AddFlattenedFields(TransformRecordDefinition resultRecDef, TransformDefinition incomingTranDef, TransformRecordDefinition incomingRecDef, String flattenRecId)
        {
            // get source record id
            String incomingRecordId = incomingRecDef.RecordId;
            foreach (TransformRecordField incomingField in incomingRecDef)
            {
                String newFieldName = incomingField.Name;
                // check for name clash in result record
                if (resultRecDef.HasField(newFieldName))
                {
                    // Only one prefix is tried; if the prefixed name also exists, CreateField
                    // receives a name that is already present.
                    newFieldName = incomingRecDef.RecordId + "_" + incomingField.Name;
                }

                // fields of the flatten record keep their hash; all others get a new one
                string newfieldHashCode = incomingRecordId == flattenRecId ? incomingField.HashCode : incomingRecDef.CreateFieldHashCode();

                // add field to result
                TransformRecordField newField = resultRecDef.CreateField(newFieldName, newfieldHashCode);

                newField.Type = incomingField.Type;
                // The source record id and original field name are stamped on each new field so a
                // renamed field can still be traced back to where it came from.
                newField.SetAttribute(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, incomingRecordId);
                newField.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, incomingField.Name);
            }

            // check if source has child records
            foreach (TransformRecordDefinition incomingChildRecDef in incomingTranDef.TransformRecordsByParent(incomingRecordId))
            {
                // Depth-first recursion; all descendants of the starting record land in the same
                // flat result record, in parent-before-child order.
                AddFlattenedFields(resultRecDef, incomingTranDef, incomingChildRecDef, flattenRecId);
            }
        }

        /// <summary>
        /// True when recordId is the flatten-to record itself or a nested sibling of it in the
        /// parent transform.
        /// </summary>
        internal static bool IsFlattenSourcedRecord(TransformDefinition transformDefinition, String recordId)
        {
            // check for this record is the record we are flattening to
            String flatToRecordId = transformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT);
            // The indexer on ParentTransform assumes the flatten-to record exists there; callers
            // must check that first.
            return (flatToRecordId == recordId || transformDefinition.ParentTransform[flatToRecordId].IsRecordNestedSibling(recordId));
        }
    }
}
