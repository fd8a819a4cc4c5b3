/*
 * Adapts a system-connector transform whose records mirror a parent transform, and turns an edited
 * field-map DataTable into revisions that are then propagated. GenerateRevisionList compares each
 * map row with the record definition and emits new-field, hash-change, type-change or delete
 * revisions, and it copies plain attributes straight onto fields that already exist.
 * PropagateRevisionsCallBack rejects duplicate target names, commits the table, and runs the
 * RevisionPropagator with selectable fields switched off. AddField, ChangeFieldHash and
 * GenerateRevisionList all write attributes through SetAttributesOntoField, which keeps only valid
 * default attributes. InitialiseTransform must run first to set _tfmDef.
 */
namespace Pelrobex.JobDefinition
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Pelrobex.Resources;
    using System.Data;
    using Pelrobex.Utils;
    using Pelrobex.JobDefinition.Revisioning;

    #endregion

    internal class SystemConnectorTransformAdapter : RenamableAttributeTableAdapter, ITransformTableAdapter
    {
        /// <summary>
        /// Fields need no per-field setup here.
        /// </summary>
        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
           
        }

        /// <summary>
        /// This method is public, virtual and called by SetAttributesOntoField, so an override
        /// changes which attributes are written to fields and which are removed from them.
        /// </summary>
        public virtual bool IsValidAttribute(string attribName, object value)
        {
            if (attribName == GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY)
            {
                // A log key counts only when it converts to an int above zero; 5 is kept, while 0
                // is invalid and is later deleted from the field.
                return Converter.ConvertTo<int>(value) > 0;
            }
            // Any other attribute is valid only when its name is a default attribute; its value is
            // not examined.
            return GetDefaultAttributes().Contains(attribName);
        }


        public virtual List<string> GetDefaultAttributes()
        {
            // A fresh list is built on every call, so GetFieldMapFields can append to it safely.
            return new List<string>() { "hashcode",
                                        GlobalResources.XML_ATTR_IMPORT_FLD_NAME,
                                        GlobalResources.XML_ATTR_FLD_NAME,
                                        GlobalResources.XML_ATTR_FLD_TYPE,
                                        GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY};
        }

        public virtual List<string> GetFieldMapFields()
        {
            List<string> fldMapFlds = GetDefaultAttributes();
            // These columns belong to the field map only; GenerateRevisionList copies them from
            // rows, but SetAttributesOntoField does not keep any of these four on a field.
            fldMapFlds.Add(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);
            fldMapFlds.Add(GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD);
            fldMapFlds.Add(GlobalResources.TFM_SETUP_ERP_MAP_TO_DESC_FLD);
            fldMapFlds.Add(GlobalResources.TFM_SETUP_ERP_DUP_MAP_FLD);
            return fldMapFlds;
        }

     
        object ITransformTableAdapter.CastAttributeToType(string field, object value)
        {
            return null;
        }

        object ITransformTableAdapter.GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            // A field belongs to this transform's output when its record's hash is found in
            // _tfmDef; any other field is treated as a field of a parent input record.
            TransformRecordDefinition recDef = fld.RecordDefinition;

            // check if it is an erp table definition...

            if (_tfmDef.HasRecordByHash(recDef.HashCode))
            {
                if (field == GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD)
                {
                    return fld.AttributeByName(GlobalResources.XML_ATTR_FLD_NAME);
                }
                else if (field == GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY)
                {
                    if (fld.Attributes.HasAttribute(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY))
                    {
                        int logKey = 0;
                        // TryParse leaves logKey at 0 when the stored text is not an integer.
                        Int32.TryParse(fld.AttributeByName(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY), out logKey);
                        return logKey;
                    }
                    return 0;
                }
                else
                {
                    return value;
                }
            }
            else // otherwise we are looking at the input system fields
            {

                if (field == GlobalResources.XML_ATTR_IMPORT_FLD_NAME)
                {
                    return fld.Name;
                }
                else if (field == GlobalResources.XML_GENERIC_TYPE_ATTR)
                {
                    // Only the generic type attribute maps to the input field's type; the plain
                    // field type attribute falls through and returns the passed value.
                    return fld.Type;
                }
                else if (field == GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD)
                {
                    return fld.Name; // initially, we will default the name to the same as the input field.
                }
                else if (field == GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY)
                {
                    return 0;
                }
                else
                {
                    return value;
                }
            }
        }

        object ITransformTableAdapter.TranslateAttributeValue(string attributeName, object value, DataRow record)
        {
            if (attributeName == GlobalResources.XML_ATTR_FLD_NAME)
            {
                // The output field name is read from the row's map-to-ID column, whatever value
                // was passed in.
                return record[GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD].ToString();
            }
            return value;
        }

        void ITransformTableAdapter.InitialiseTransform(TransformDefinition transformDefintion)
        {
            // GetFieldAttributeValue, AddRecord, ChangeFieldHash and AddField's attribute handling
            // depend on this field, so this must run first.
            _tfmDef = transformDefintion;
        }

        // We want to display the input record field in the left box.

        bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId)
        {
            return true;
        }

        IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            // ParentId must name a transform in the job definition, and recordId must name a
            // record in that transform; the enumerator walks that parent record's fields.
            TransformDefinition parentTfmDef = transformDefintion.JobDefinition.TransformDefinition(transformDefintion.ParentId);
            TransformRecordDefinition tfmRecDef = parentTfmDef.RecordDefById(recordId);

            return tfmRecDef.GetEnumerator();
        }

        // For this class the key attribute is the field name.
        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            return new List<string>() { GlobalResources.XML_ATTR_IMPORT_FLD_NAME };
        }

        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            return base.TranslateInputRecordIdToOutputs(inputRecordId);
        }

        bool ITransformTableAdapter.SupportsRenamableFields(string recordId)
        {
            return true;
        }

        /// <summary>
        /// This is true except while PropagateRevisionsCallBack runs the propagator, which sets it
        /// false and restores it in a finally block.
        /// </summary>
        private bool _supportsSelectableFields = true;

        bool ITransformTableAdapter.SupportsSelectableFields(string recordId)
        {
            // Reports false while revisions are being propagated.
            return _supportsSelectableFields;
        }

        bool ITransformTableAdapter.SupportsRenamableRecords()
        {
            return true;
        }

        bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId)
        {
            return true;
        }


        void ITransformTableAdapter.RenameField(RecordRevision revision, Pelrobex.JobDefinition.Revisioning.RevisionList revisionPropagateList)
        {
            base.RenameField(revision, revisionPropagateList);
        }

        /// <summary>
        /// This will add a new field to the transform reflecting the new field in the parent
        /// transform. We will use renaming to reflect the changes and set the input field name
        /// to the otherfield - FieldName.
        /// </summary>
        /// <param name="recordId"></param>
        /// <param name="revision"></param>
        /// <returns></returns>
        TransformRecordField ITransformTableAdapter.AddField(string recordId, RecordRevision revision)
        {
           TransformRecordField fld = base.AddField(recordId, revision);

           // After the base adds the field, the revision's attributes pass through
           // SetAttributesOntoField. A new-field revision from GenerateRevisionList carries the
           // import field name, which is kept, and the log key, which is kept only when it is
           // above zero.
           SetAttributesOntoField(fld, revision.Attributes);

           return fld;
        }

        TransformRecordDefinition ITransformTableAdapter.AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId)
        {
            TransformRecordDefinition newRecordDef = _tfmDef.CreateTransformRecord(newRecordId, parentTfmRecDef);
            // The parent record id is stored as the import id attribute, which
            // GenerateRevisionList uses to find the parent record again.
            newRecordDef.Attributes.SetAttribute(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, parentTfmRecDef.RecordId);
            return newRecordDef;
        }

        void ITransformTableAdapter.RenameRecord(RecordRevision revision)
        {
        }

        void ITransformTableAdapter.ChangeParentId(RecordRevision revision, Pelrobex.JobDefinition.Revisioning.RevisionList revisionPropagateList)
        {
            base.ChangeRecordParentId(revision, revisionPropagateList);
        }

        void ITransformTableAdapter.OnFieldDelete(RecordRevision revision)
        {
            
        }

        void ITransformTableAdapter.OnRecordDelete(RecordRevision revision, Pelrobex.JobDefinition.Revisioning.RevisionList revisionPropagateList)
        {
        }

        void ITransformTableAdapter.ChangeFieldType(RecordRevision revision, Pelrobex.JobDefinition.Revisioning.RevisionList revisionPropagateList)
        {
            base.ChangeFieldType(revision, revisionPropagateList);
        }

        void ITransformTableAdapter.ChangeFieldHash(RecordRevision revision, Pelrobex.JobDefinition.Revisioning.RevisionList revisionPropagateList)
        {
            // The base applies the hash change first, so the lookup below can find fields by their
            // new hash.
            base.ChangeFieldHash(revision, revisionPropagateList);

            // Use field map information to partially propagate required data
            // through to field record.

            TranslateInputRecordIdToOutputs(revision.RecordId).ForEach(
                    recId =>
                    {
                        // Each output record derived from the revision's input record id is
                        // searched for the field now carrying NewFieldHash; records without that
                        // field are skipped.
                        TransformRecordField targetRecord = _tfmDef.RecordDefById(recId).FieldByHash(revision.NewFieldHash);
                        if (targetRecord != null)
                        {
                            SetAttributesOntoField(targetRecord, revision.Attributes);
                        }
                    });

            // Clearing the attributes afterwards leaves the revision with none for anything that
            // processes it later.
            if (revision.Attributes != null)
                revision.Attributes.Clear();
        }

        void ITransformTableAdapter.ChangeRecordHash(RecordRevision revision, Pelrobex.JobDefinition.Revisioning.RevisionList revisionPropagateList)
        {
        }

        IOControllerType[] ITransformTableAdapter.SupportedIOControllers
        {
            // Reading this property throws NotSupportedException.
            get { throw new NotSupportedException(); }
        }
        #region ITransformTableAdapter Members


        bool ITransformTableAdapter.IsSortable
        {
            // IsSortable reports false; FieldSort below throws NotSupportedException if it is
            // read.
            get { return false; }
        }

        public TransformRecordFieldSort FieldSort
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region ITransformTableAdapter Members


        public RevisionList GenerateRevisionList(TransformDefinition transformDefinition, DataTable fieldMap, TransformRecordDefinition recordDefinition)
        {
            RevisionList revisions = new RevisionList();
            // The parent record is found through the import id attribute that AddRecord stored,
            // and the same id is stamped on every revision as its RecordId.
            TransformRecordDefinition parentRecordDef = transformDefinition.ParentTransform.RecordDefById(recordDefinition.Attributes.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR));
            string importRecordId = recordDefinition.Attributes.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR);

            // The field name and type are maintained by the revisions themselves.
            List<string> attribFields = transformDefinition.TableAdapter.GetFieldMapFields();
            attribFields.Remove(GlobalResources.XML_ATTR_FLD_NAME);
            attribFields.Remove(GlobalResources.XML_ATTR_FLD_TYPE);

            foreach (DataRow dr in fieldMap.Rows)
            {
                // The import flag decides the path for each row: an imported row adds or re-points
                // a field, while a row that is not imported proposes deleting the field.
                bool imported = Convert.ToBoolean(dr[GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD]);
                // The target name goes through the transform's table adapter; with this adapter
                // that is the row's map-to-ID value.
                string fldName = (string)transformDefinition.TableAdapter.TranslateAttributeValue(GlobalResources.XML_ATTR_FLD_NAME, dr[GlobalResources.XML_ATTR_FLD_NAME].ToString(), dr);
                string importFldName = (string)dr[GlobalResources.XML_ATTR_IMPORT_FLD_NAME];

                if (imported)
                {
                    string hashCode = (string)dr["hashcode"];
                    TransformRecordField existingFld = recordDefinition.FieldByHash(hashCode);
                    bool fieldExists = existingFld != null;
                    // The type column holds an enum description, which is converted back to the
                    // enum value.
                    IntManFieldTypeEnum fieldType = (IntManFieldTypeEnum)ResourceEnumConverter.ConvertDescriptionToEnum(typeof(IntManFieldTypeEnum), dr[GlobalResources.XML_GENERIC_TYPE_ATTR] as string);
                    TransformRecordField parentFld = parentRecordDef.FieldByName(importFldName);

                    // Neither the row's hash nor its target name exists yet, so a new field is
                    // proposed, carrying the import name and log key as attributes.
                    if (!fieldExists && !recordDefinition.HasField(fldName))
                    {
                        RecordRevision newFieldRevision = new RecordRevision(fldName, string.Empty, RevisionType.NewField) { RecordId = importRecordId, FieldType = fieldType, FieldHash = hashCode };
                        newFieldRevision.Attributes.Add(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, importFldName);
                        newFieldRevision.Attributes.Add(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY, dr[GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY]);
                        revisions.Add(newFieldRevision);
                    }
                    else if (recordDefinition.HasField(fldName))
                    {
                        // The field is re-pointed when the target name exists but no field has
                        // this import name, no field has the row's hash, or the field with that
                        // hash has a different name. For example, row hash H mapped to "Ref",
                        // where "Ref" has hash G, gives a ChangeFieldHash from G to H. When the
                        // hash matches a field but the target name is absent, neither branch adds
                        // a revision.
                        if (recordDefinition.FieldsByAttributeValue(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, importFldName).Count == 0 || existingFld == null || fldName != existingFld.Name)
                        {
                            RecordRevision hashRevision = new RecordRevision(importFldName, null, RevisionType.ChangeFieldHash) { RecordId = importRecordId, FieldHash = recordDefinition.FieldByName(fldName).HashCode, NewFieldHash = hashCode };
                            hashRevision.Attributes.Add(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY, dr[GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY]);
                            revisions.Add(hashRevision);

                            // The field is being re-pointed, so it must not also be deleted.
                            string fldImportName = recordDefinition.FieldByName(fldName).AttributeByName(GlobalResources.XML_ATTR_IMPORT_FLD_NAME);
                            // Rows are processed in table order, so only a delete queued by an
                            // earlier row can be found and removed here.
                            RecordRevision deleteRevision = revisions.FirstOrDefault(rev => rev.FieldName == fldImportName && rev.RevisionType == RevisionType.DeleteField);
                            if (deleteRevision != null)
                            {
                                revisions.Remove(deleteRevision);
                            }

                            // A type change is also queued when the row's type differs from the
                            // parent field's type.
                            if (parentFld.Type != fieldType)
                            {
                                revisions.Add(new RecordRevision(importFldName, string.Empty, RevisionType.ChangeFldType) { RecordId = importRecordId, FieldType = fieldType, FieldHash = hashCode });
                            }
                        }
                    }

                    // An existing field gets the map columns other than name and type written
                    // straight away, and SetAttributesOntoField then keeps only the valid default
                    // attributes among them.
                    if (recordDefinition.HasField(fldName))
                    {
                        TransformRecordField fld = recordDefinition.FieldByName(fldName);
                        Dictionary<string, object> attribs = new Dictionary<string, object>();
                        attribFields.ForEach(attribName =>
                        {
                            // This check guards Dictionary.Add, which throws on a repeated key, in
                            // case a name appears twice in the list.
                            if (!attribs.ContainsKey(attribName))
                            {
                                attribs.Add(attribName, dr[attribName]);
                            }
                        });
                        SetAttributesOntoField(fld, attribs);
                    }
                }
                else if (recordDefinition.HasField(fldName) &&
                         !revisions.Any(rev => rev.RevisionType == RevisionType.ChangeFieldHash && rev.FieldHash == recordDefinition.FieldByName(fldName).HashCode))
                {
                    // A row that is not imported queues a confirmed delete for an existing field,
                    // unless a hash change already re-points that field. A later imported row
                    // mapping to the same field can still remove this delete.
                    revisions.Add(new RecordRevision(importFldName, string.Empty, RevisionType.DeleteField) { RecordId = importRecordId, Message = string.Format(JobDefinitionRsrc.TFM_DEF_DELETE_FLD_CONFIRM, fldName) });
                }
            }

            return revisions;
        }

        public void PropagateRevisionsCallBack(TransformDefinition transformDefinition, DataTable fieldMap, TransformRecordDefinition recordDefinition, RecordRevision newRecordRevision, Revisioning.RevisionList revisions)
        {
            // Duplicate target names throw before the record definition or the table is changed.
            ValidateFieldNames(fieldMap);

            // We are forcing update here so we can use the revision propagator to update our changes.
            TableTransformAdapter.SetExtdPropertiesToRecordDefinition(recordDefinition, fieldMap);

            // AcceptChanges commits the rows, so deleted rows leave the table and the remaining
            // rows are marked unchanged before propagation.
            fieldMap.AcceptChanges();

            try
            {
                // Selectable fields are switched off only while propagation runs; the finally
                // block restores them even when propagation throws.
                _supportsSelectableFields = false;
                new Pelrobex.JobDefinition.Revisioning.RevisionPropagator(transformDefinition).PropagateRevision(revisions, true);
            }
            finally
            {
                _supportsSelectableFields = true;
            }
        }

        #endregion

        /// <summary>
        /// Deleted rows are filtered out first because reading a column of a Deleted DataRow
        /// throws. Two imported rows that both map to "AccountRef" make the thrown message list
        /// "AccountRef", and several names are joined with the current culture's list separator.
        /// </summary>
        internal void ValidateFieldNames(DataTable table)
        {
           
            // Field names cannot duplicate in transform.

            string [] dupFields = table.Rows
                        .Cast<DataRow>()
                        .Where(row => row.RowState != DataRowState.Deleted && Convert.ToBoolean(row[GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD]))
                        .Select(row => (string)row[GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD])
                        .GroupBy(x=>x)
                        .Where(g => g.Count()>1)
                        .Select(y=>y.Key).ToArray();

            if (dupFields.Length > 0)
            {
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.RECORD_DEF_DUP_FLD_NAME,
                    string.Join(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator, dupFields)));
            }
        }

        private void SetAttributesOntoField(TransformRecordField fldDef, Dictionary<string, object> attributesToSet)
        {
                // Hash, name and type are never set or removed by this method.
                var systemAttributes = new List<string>(){ "hashcode",
                                                GlobalResources.XML_ATTR_FLD_NAME,
                                                GlobalResources.XML_ATTR_FLD_TYPE};

                // A name is written only when it is valid and is one of the default attributes;
                // other keys, such as the field-map-only columns, are ignored.
                var attribNames = attributesToSet.Select(keyVal => keyVal.Key)
                                        .Where(attribName => IsValidAttribute(attribName, attributesToSet[attribName]))
                                        .Intersect(GetDefaultAttributes())
                                        .Except(systemAttributes).ToList();   // Create list to avoid error when collection mutated.

                attribNames.ForEach(attribName => fldDef.SetAttribute(attribName, attributesToSet[attribName]));

                // Now delete any out of date attributes.

                var deleteAttribs = fldDef.Attributes.Where(attribName => !IsValidAttribute(attribName, fldDef.AttributeByName(attribName)))
                                        .Union(
                                                attributesToSet.Select(keyVal => keyVal.Key).
                                                Where(attribName => !IsValidAttribute(attribName, attributesToSet[attribName])))
                                        .Except(systemAttributes).ToList(); // Create list to avoid error when collection mutated.

                // This removes field attributes that fail IsValidAttribute, plus any supplied name
                // with an invalid value; for example, a log key of 0 in attributesToSet removes
                // the field's stored log key.
                deleteAttribs.ForEach(attribName => fldDef.DeleteAttribute(attribName));
        }
    }
}
