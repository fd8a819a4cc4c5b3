using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <doc>
    /// Identical to the PassThroughTable Adapter. This means that fields can't be renamed or default identity transposed.
    /// However, calculated fields are allowed to be renamed.
    /// </doc>
    internal class AggregateTransformAdapter : PassThroughTableAdapter, ITransformTableAdapter
    {
        /// <summary>
        /// Construction with a specific constructor allows the transform definition to be injected.
        /// </summary>
        /// <param name="transformDefinition">transformDefinition - The transform definition.</param>
        public AggregateTransformAdapter(TransformDefinition transformDefinition)
            : base(transformDefinition)
        { }

        #region ITransformTableAdapter Members

        /// <summary>
        /// Initialise this specific field with any attributes that harks back to the originating record field - the map field
        /// </summary>
        /// <param name="fld">the field being initialised</param>
        /// <param name="initialisingTransform">Whether or not this transform is being initialised for the first run</param>
        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
            // Aggregate fields never allow multiple values or write-once; both flags are reset on
            // every initialisation.
            fld.Attributes.SetAttribute(GlobalResources.XML_ATTR_FLD_MULTIVALS, false);
            fld.Attributes.SetAttribute(GlobalResources.XML_ATTR_FLD_WRITEONCE, false);
        }

        /// <summary>
        /// Evaluation attributes count as valid only when the flag is true or the evaluation value
        /// is non-empty. All other attributes are accepted.
        /// </summary>
        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            if (attribName == GlobalResources.XML_ATTR_FLD_IS_EVAL)
                return Convert.ToBoolean(value);
            // Throws when value is null, because ToString is called on it.
            if (attribName == GlobalResources.XML_ATTR_FLD_EVAL_VALUE)
                return !string.IsNullOrEmpty(value.ToString());
            return true;
        }

        List<string> ITransformTableAdapter.GetDefaultAttributes()
        {
            return new List<string>
            {
                "hashcode", GlobalResources.XML_ATTR_FLD_NAME, GlobalResources.XML_ATTR_FLD_TYPE, GlobalResources.XML_ATTR_FLD_MULTIVALS,
                GlobalResources.XML_ATTR_FLD_WRITEONCE, GlobalResources.XML_ATTR_FLD_IS_EVAL, GlobalResources.XML_ATTR_FLD_EVAL_VALUE
            };
        }

        List<string> ITransformTableAdapter.GetFieldMapFields()
        {
            return ((ITransformTableAdapter) this).GetDefaultAttributes();
        }
        
        /// <summary>
        /// Always returns null; no attribute casting is done for this transform type.
        /// </summary>
        object ITransformTableAdapter.CastAttributeToType(string field, object value)
        {
            return null;
        }

        object ITransformTableAdapter.GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            // For boolean attributes, null or unparsable values become false. For example, "True"
            // gives true and "yes" gives false.
            if (field == GlobalResources.XML_ATTR_FLD_IS_EVAL || field == GlobalResources.XML_ATTR_FLD_MULTIVALS || field == GlobalResources.XML_ATTR_FLD_WRITEONCE)
            {
                if (value != null)
                {
                    bool result = false;
                    bool.TryParse(value.ToString(), out result);
                    return result;
                }
                return false;
            }
            
            return value;
        }

        object ITransformTableAdapter.TranslateAttributeValue(string attributeName, object value, DataRow record)
        {
            return value;
        }

        /// <summary>
        /// Indicates whether this type of transform supports parent record fields
        /// </summary>
        /// <returns>False for all pass through transforms</returns>
        bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId)
        {
            return false;
        }

        /// <summary>
        /// Gets the parent record field list given a transform definiton, and a record id.
        /// This method is only supported on transform tables that support parent record fields
        /// </summary>
        /// <param name="transformDefintion">the transform definition for the transform table under question</param>
        /// <param name="recordId">the record id.</param>
        /// <exception cref="NotSupportedException">For Pass through transforms as they don't support parent record fields</exception>
        IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion,
            string recordId)
        {
            throw new NotSupportedException();
        }

        bool ITransformTableAdapter.SupportsRenamableFields(string recordId)
        {
            return false;
        }

        bool ITransformTableAdapter.SupportsSelectableFields(string recordId)
        {
            return false;
        }

        /// <summary>
        /// This transform type doesn't support renaming of records
        /// </summary>
        /// <returns>Always false </returns>
        bool ITransformTableAdapter.SupportsRenamableRecords()
        {
            return false;
        }

        /// <summary>
        /// Given an input record id, returns a list of all record id's that the transform has
        /// </summary>
        /// <param name="inputRecordId">the input hash code i.e the source file record id</param>
        /// <returns>the list of all translated record ID's for </returns>
        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            // Aggregate records map ids exactly as the pass-through base does.
            return base.TranslateInputRecordIdToOutputs(inputRecordId);
        }

        /// <summary>
        /// Should the record be automatically created? only done when a map is loaded afresh for a case of
        /// parent record working over a source file based transform table.
        /// </summary>
        /// <param name="parentRecordId"></param>
        /// <returns></returns>
        bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId)
        {
            // Always true, so aggregate transforms always add parent records automatically.
            return true;
        }

        /// <summary>
        /// given a translated field list, return the attributes which to use to compare fields for a specific key
        /// e.g. FieldHash, FieldName...
        /// </summary>
        /// <returns></returns>
        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            return new List<string>() { GlobalResources.XML_ATTR_FLD_NAME };
        }

        /// <summary>
        /// Perform a rename operation within the specifc adapter for the specific transform
        /// </summary>
        /// <param name="revision">the actual revision containing original and new values.</param>
        /// <param name="revisionPropagateList">The revisions have to be added to the revision list for propagation</param>
        void ITransformTableAdapter.RenameField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            // pass through the general version
            base.RenameField(revision, revisionPropagateList);
            
            // now also handle mods to the calculation records for the specific field
            var fieldName = revision.FieldName;
            // Calculation records under the record are renamed as well, so they keep matching the
            // view field. Records that lack the field are skipped.
            foreach (var recDef in GetCalcRecNodesForRecDef(TransformDefinition.RecordDefById(revision.RecordId)))
            {
                if (recDef.HasField(fieldName))
                {
                    recDef.FieldByName(fieldName).Name = revision.NewFieldName;
                }
            }
        }

        /// <summary>
        /// Handle an addition of a field. This method gets called from the ITransformTableAdapter.PerformRevision method on a field added operation..
        /// </summary>
        /// <param name="recordId">the recordId for which the field is being added.</param>
        /// <param name="revision">Information about the field i.e. fieldname, data type, and hashcode</param>
        /// <returns>The add'ed field</returns>
        TransformRecordField ITransformTableAdapter.AddField(string recordId, RecordRevision revision)
        {
            // The field is added to each calculation record before it is added to the main view.
            if (TransformDefinition.HasRecord(revision.RecordId))
            {
                foreach (var recDef in GetCalcRecNodesForRecDef(TransformDefinition.RecordDefById(revision.RecordId)))
                {
                    var newField = recDef.CreateField(revision.FieldName, revision.FieldHash);
                    ((ITransformTableAdapter) this).InitialiseField(newField, false);
                    // Type and hash are set after InitialiseField so that initialisation does not
                    // overwrite them.
                    newField.Type = revision.FieldType;
                    newField.HashCode = revision.FieldHash;
                }
            }

            // add the new field to the VIEW
            return base.AddField(recordId, revision);
        }
        
        /// <summary>
        /// Copies every parent field name, hash and type into the new record.
        /// </summary>
        TransformRecordDefinition ITransformTableAdapter.AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId)
        {
            TransformRecordDefinition tfmRecDef = TransformDefinition.CreateTransformRecord(newRecordId, parentTfmRecDef);
            foreach (TransformRecordField tfmRecFields in parentTfmRecDef)
            {
                var newTfmRecField = tfmRecDef.CreateField(tfmRecFields.Name, tfmRecFields.HashCode);
                newTfmRecField.Type = tfmRecFields.Type;

                // Set the import name on this new field - it is required for import
                // so that the drag and drop functionality can pick it up again.
                newTfmRecField.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, tfmRecFields.Name);
            }

            return tfmRecDef;
        }

        /// <summary>
        /// Only the calculation records take the new id. The main record is not renamed here.
        /// </summary>
        void ITransformTableAdapter.RenameRecord(RecordRevision revision)
        {
            TransformRecordDefinition tfmRecDef = TransformDefinition.RecordDefById(revision.RecordId);
            if (tfmRecDef != null)
            {
                foreach (var recDef in GetCalcRecNodesForRecDef(tfmRecDef))
                {
                    // Rename this specific calc record to the new name
                    recDef.SetRecordId(revision.NewRecordId);
                }
            }
        }

        void ITransformTableAdapter.ChangeParentId(RecordRevision revision, RevisionList revisionPropagateList)
        {
            // Just call the pass through transpose - it is exactly the same
            base.ChangeRecordParentId(revision, revisionPropagateList);
        }

        /// <summary>
        /// The base delete runs first. If the record has since gone, the calculation records are
        /// left alone.
        /// </summary>
        void ITransformTableAdapter.DeleteField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            // pass through the general version
            base.DeleteField(revision, revisionPropagateList);

            if (!TransformDefinition.HasRecord(revision.RecordId))
                return;

            // now also handle mods to the calculation records for the specific field
            foreach (var recDef in GetCalcRecNodesForRecDef(TransformDefinition.RecordDefById(revision.RecordId)))
            {
                recDef.DeleteFieldByName(revision.FieldName);
            }
        }

        /// <summary>
        /// Intentionally empty; no calculation-record cleanup runs when a record is deleted.
        /// </summary>
        void ITransformTableAdapter.OnRecordDelete(RecordRevision revision, RevisionList revisionPropagateList)
        {
            // Pas through method is the same.
        }

        /// <summary>
        /// Calculation records are updated before the base. Calculation records that lack the
        /// field are skipped.
        /// </summary>
        void ITransformTableAdapter.ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList)
        {
            // update the main view fields
            var recordId = revision.RecordId;

            // secondly update the transform def
            foreach (var fld in GetCalcRecNodesForRecDef(TransformDefinition[recordId]))
            {
                if (fld.HasField(revision.FieldName))
                {
                    fld.FieldByName(revision.FieldName).Type = revision.FieldType;
                }
            }

            base.ChangeFieldType(revision, revisionPropagateList);
        }

        /// <summary>
        /// Handles the change field hash operation, also updating the field within the calculation records
        /// </summary>
        void ITransformTableAdapter.ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
            // pass through the general version
            base.ChangeFieldHash(revision, revisionPropagateList);

            // now also handle mods to the calculation records for the specific field
            var fieldName = revision.FieldName;
            // Calculation records that lack the field are skipped.
            foreach (var recDef in GetCalcRecNodesForRecDef(TransformDefinition.RecordDefById(revision.RecordId)))
            {
                if (recDef.HasField(fieldName))
                {
                    recDef.FieldByName(fieldName).HashCode = revision.NewFieldHash;
                }
            }
        }

        /// <summary>
        /// Changes the hashcode of the calculation records belonging to the transform record.
        /// </summary>
        void ITransformTableAdapter.ChangeRecordHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
            // A record id that is not found leaves everything unchanged.
            TransformRecordDefinition tfmRecDef = TransformDefinition.RecordDefById(revision.RecordId);
            if (tfmRecDef != null)
            {
                foreach (var recDef in GetCalcRecNodesForRecDef(tfmRecDef))
                {
                    recDef.HashCode = revision.NewRecordHash;
                }
            }
        }

        /// <summary>
        /// Throws on any read; aggregate transforms define no IO controllers.
        /// </summary>
        IOControllerType[] ITransformTableAdapter.SupportedIOControllers
        {
            get { throw new NotSupportedException(); }
        }

        TransformRecordFieldSort ITransformTableAdapter.FieldSort => throw new NotSupportedException();
        bool ITransformTableAdapter.IsSortable
        {
            get { return false; }
        }

        #endregion
        #region Private methods

        /// <summary>
        /// Wraps each child of the record's aggregate calculation node as a record definition.
        /// Returns an empty list when the node is missing.
        /// </summary>
        private List<TransformRecordDefinition> GetCalcRecNodesForRecDef(TransformRecordDefinition recDef)
        {
            var tfmRecs = new List<TransformRecordDefinition>();
            
            var calcRecNode = recDef.GetXmlNode().SelectSingleNode(GlobalResources.XML_NODE_TFM_AGG_CALC_REC);
            if (calcRecNode != null)
            {
                foreach (XmlNode node in calcRecNode)
                {
                    // The wrappers share the live XML nodes, so changes made through them alter
                    // the job XML directly.
                    tfmRecs.Add(new TransformRecordDefinition(TransformDefinition.JobDefinition.XmlHelper, TransformDefinition, node, null));
                }
            }

            return tfmRecs;
        }
        #endregion
    }
}
