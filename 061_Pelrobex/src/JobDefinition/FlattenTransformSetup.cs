/*
 * Sets up a flatten transform. It marks the transform as flatten, with an empty flatten-to option
 * and a default join type. Under a parent transform it also defaults the target to the parent's
 * top record and builds this transform's records from the parent's. The flattenRecId field carries
 * the target from InitialiseTransform into the recursive helpers, so it must be set before they
 * run.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class FlattenTransformSetup : ITransformSetup
    {
        Boolean DEFAULT_JOIN_TYPE = false;
        String flattenRecId;

        /// <summary>
        /// Acts only while the transform type is still unset (0); the join type is stored as the
        /// text form of false.
        /// </summary>
        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            if (transformDef.TransformType != (TransformTypes)0)
                return;

            transformDef.TransformType = TransformTypes.eFlatten;

            transformDef.Options.SetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT, String.Empty);
            transformDef.Options.SetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_TFM_FLAT_JOIN_TYPE_OPT, DEFAULT_JOIN_TYPE.ToString());
        }

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef )
        {
            (this as ITransformSetup).InitialiseTransform(transformDef);

            transformDef.ParentId = parentTransformDef.TransformId;

            // Even when the one-argument call returned early because the type was already set, the
            // parent link is still set and an existing flatten-to option is kept.
            flattenRecId = transformDef.Options.GetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT);
            if (String.IsNullOrEmpty(flattenRecId) && parentTransformDef.TransformRecordCount() > 0)
            {
                transformDef.Options.SetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT, parentTransformDef.TopRecordDefinition.RecordId);
                flattenRecId = parentTransformDef.TopRecordDefinition.RecordId;
            }

            if (flattenRecId != String.Empty)
            {
                // Starts from the first parent record with an empty parent id, taken as the root.
                TransformRecordDefinition parentRecDef = 
                    parentTransformDef.TransformRecordsByParent(String.Empty)[0];

                SetNonFlattenFieldsRecursive(transformDef,
                        parentTransformDef,
                        parentRecDef);
            }
        }

        /// <summary>
        /// Creates a record here for each parent record, keeping its id. A record other than the
        /// target copies its fields' names, hash codes and types, then recurses into its children.
        /// The target instead receives the merged fields of itself and its descendants, and
        /// recursion stops, so those descendants get no record of their own.
        /// </summary>
        void SetNonFlattenFieldsRecursive(TransformDefinition transformDef, TransformDefinition parentTransformDef, TransformRecordDefinition incomingRecDef)
        {
            String incomingRecDefId = incomingRecDef.RecordId;

            TransformRecordDefinition tfmRecDef = transformDef.CreateTransformRecord(incomingRecDefId, incomingRecDef);

            if (incomingRecDefId == this.flattenRecId)
            {

                this.SetFlattenFieldsRecursive(tfmRecDef,
                    parentTransformDef,
                    incomingRecDef);
                return;
            }
            else
            {
                foreach (TransformRecordField incFld in incomingRecDef)
                {
                    TransformRecordField fld = tfmRecDef.CreateField(incFld.Name, incFld.HashCode);
                    fld.Type = incFld.Type;
                }
            }

            foreach (TransformRecordDefinition nestRec in parentTransformDef.TransformRecordsByParent(incomingRecDefId))
            {
                SetNonFlattenFieldsRecursive(transformDef,
                    parentTransformDef, 
                    nestRec);
            }
        }

        /// <summary>
        /// Clashing names get the source record id and an underscore as prefix, the target's own
        /// fields keep their hash codes while nested ones get new ones, and every field is tagged
        /// with its source record id and original name.
        /// </summary>
        void SetFlattenFieldsRecursive(TransformRecordDefinition resultRecDef,
            TransformDefinition incomingTranDef,
            TransformRecordDefinition incomingRecDef)
        {
            String resultRecDefId = incomingRecDef.RecordId;

            foreach (TransformRecordField incFld in incomingRecDef)
            {
                String incFldName = incFld.Name;

                if (resultRecDef.HasField(incFldName))
                    incFldName = incomingRecDef.RecordId + "_" + incFld.Name;

                String incFldHash;
                if (resultRecDefId == this.flattenRecId )
                    incFldHash = incFld.HashCode;
                else
                    incFldHash = incomingRecDef.CreateFieldHashCode();

                TransformRecordField newFld = resultRecDef.CreateField(incFldName, incFldHash);

                newFld.Type = incFld.Type;
                newFld.SetAttribute(Pelrobex.Resources.GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, resultRecDefId);
                newFld.SetAttribute(Pelrobex.Resources.GlobalResources.XML_ATTR_IMPORT_FLD_NAME, incFld.Name);
            }

            foreach (TransformRecordDefinition nestRec in incomingTranDef.TransformRecordsByParent(resultRecDefId))
            {
                SetFlattenFieldsRecursive(resultRecDef, incomingTranDef, nestRec);
            }
        }
    }
}
