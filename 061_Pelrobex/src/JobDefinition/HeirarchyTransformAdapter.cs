/*
 * Manages a transform that builds a hierarchy under one chosen record, the from record, whose id
 * is kept in the make-heir-to option. Output records are the from record plus its descendants in
 * this transform that the parent transform lacks. Those records take their fields from the
 * parent's from record. Each field records its source field through the import field name
 * attribute. Renames, deletes, type changes and hash changes on the from record are therefore
 * fanned out to every output record by matching that attribute. Each fan-out adds one revision per
 * affected record or field to the propagate list. Records planned to sit under the from record are
 * redirected to the record named in the copy-children option.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Resources;
using System.Linq;
using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition
{
    class HeirarchyTransformAdapter
            : RenamableAttributeTableAdapter, ITransformTableAdapter
    {
        public HeirarchyTransformAdapter(TransformDefinition transformDefinition) : base(transformDefinition)
        {
            TransformTableAdapter = this;
        }

        /// <summary>
        /// Reads and writes the option directly on each access, with no cached copy; OnRecordDelete
        /// clears it to an empty string.
        /// </summary>
        private string HeirarchyFromIdOption
        {
            get { return TransformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_TFM_HEIR_MAKE_HEIR_TO_OPT); }
            set { TransformDefinition.Options.SetProperty(GlobalResources.XML_ATTR_TFM_HEIR_MAKE_HEIR_TO_OPT, value); }
        }

        /// <summary>
        /// Holds the record id that new children of the from record are attached to;
        /// DetermineParentIdForRecord sets it to the from id the first time it is needed.
        /// </summary>
        private string CopyChildrenToRecordOption
        {
            get { return TransformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT); }
            set { TransformDefinition.Options.SetProperty(GlobalResources.XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT, value); }
        }

        public void InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {

        }

        public bool IsValidAttribute(string attribName, object value)
        {
            if (attribName == GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID)
            {
                // The key id must parse as an integer above zero; for example, "3" is valid, while
                // "0", "-1", "abc" and "" are not.
                string idStr = value.ToString();
                int id = 0;
                return !(string.IsNullOrEmpty(idStr) || !int.TryParse(idStr, out id) || id <= 0);
            }
            if (attribName == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
            {
                // The import flag column is never accepted as a valid value.
                return false;
            }
            return true;
        }

        public List<string> GetDefaultAttributes()
        {
            List<string> attributes = new List<string>();
            attributes.Add("hashcode");
            attributes.Add(GlobalResources.XML_ATTR_FLD_NAME);
            attributes.Add(GlobalResources.XML_ATTR_IMPORT_FLD_NAME);
            attributes.Add(GlobalResources.XML_ATTR_FLD_TYPE);
            return attributes;
        }

        public List<string> GetFieldMapFields()
        {
            // The field map shows the defaults plus the key id and import flag columns.
            List<string> attributes = GetDefaultAttributes();
            attributes.Add(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID);
            attributes.Add(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);
            return attributes;
        }

        public object CastAttributeToType(string field, object value)
        {
            return null;
        }


        public object GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            // Values of this transform's own fields are returned as stored. A field from any other
            // transform shows key id 0 and import flag false, and its other attributes pass
            // through.
            if(fld.RecordDefinition.TransformDefinition.TransformId == TransformDefinition.TransformId)
            {
                return value;
            }
            if (field == GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID)
            {
                return 0;
            }
            if (field == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
            {
                return false;
            }
            return value;
        }

        public object TranslateAttributeValue(string attributeName, object value, System.Data.DataRow record)
        {
            return value;
        }

        /// <summary>
        /// Example: the from record is "A", with children B (new here) and C (also in the parent).
        /// A gives true, B gives true and C gives false.
        /// </summary>
        public bool RequiresParentRecordFieldList(string recordId)
        {
            string fromRecordId = HeirarchyFromIdOption;
            if (fromRecordId == recordId)
            {
                return true;
            }
            TransformDefinition parentTransformDef = TransformDefinition.ParentTransform;
            // The children are found by walking this transform's records, and those the parent
            // transform also has are excluded.
            return (GetChildrenRecordIds(fromRecordId).Contains(recordId) && !parentTransformDef.HasRecord(recordId));
        }

        public System.Collections.Generic.IEnumerator<TransformRecordField> GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            string fromRecordId = HeirarchyFromIdOption;
            // Every record that asks gets the field list of the from record in the parent
            // transform, whatever recordId is passed.
            return transformDefintion.ParentTransform[fromRecordId].GetEnumerator();
        }

        public bool SupportsRenamableFields(string recordId)
        {
            // Fields can be renamed or selected only where they come from the parent's from
            // record.
            return RequiresParentRecordFieldList(recordId);
        }

        public bool SupportsRenamableRecords()
        {
            return false;
        }

        public bool SupportsSelectableFields(string recordId)
        {
            return RequiresParentRecordFieldList(recordId);
        }

        public override List<string> TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            List<string> outputRecordIds = new List<string>();
            string hierarchyFromId = HeirarchyFromIdOption;
            // Any record other than the from record maps only to itself.
            if (inputRecordId != hierarchyFromId)
            {
                outputRecordIds.Add(inputRecordId);
                return outputRecordIds;
            }
            outputRecordIds.Add(inputRecordId);
            outputRecordIds.AddRange(GetChildrenRecordIds(inputRecordId));

            TransformDefinition parentTfm = TransformDefinition.ParentTransform;
            // Keeps the from record and the descendants the parent lacks; for example, from "A"
            // with descendants [B, C], where only C is in the parent, gives [A, B].
            return outputRecordIds.Where(recordId => (recordId == HeirarchyFromIdOption || !parentTfm.HasRecord(recordId))).ToList();
        }

        public List<string> InputFieldKeyAttributes()
        {
            List<string> keys = new List<string>();
            // Input fields are matched by import field name, which ties each field to its source
            // field in the parent.
            keys.Add(GlobalResources.XML_ATTR_IMPORT_FLD_NAME);
            return keys;
        }

        public bool AutoAddRecordToTransform(string parentRecordId)
        {
            return true;
        }

        public override void RenameField(
                           RecordRevision revision
                         , RevisionList revisionPropagateList
                        )
        {
            // For the from record, only the import field name is updated on each output field that
            // pointed at the old name. Field names stay the same, and nothing is added to the
            // propagate list.
            if (revision.RecordId == HeirarchyFromIdOption)
            {
                List<string> renameRecordIds = TranslateInputRecordIdToOutputs(revision.RecordId);
                foreach (string id in renameRecordIds)
                {
                    TransformRecordDefinition tfmRecDef = TransformDefinition[id];
                    foreach (TransformRecordField fld in tfmRecDef.FieldsByAttributeValue(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, revision.FieldName))
                    {
                        fld.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, revision.NewFieldName);
                    }
                }
                return;
            }

            // For any other record, the field's name and import name both change, and the revision
            // is passed on.
            TransformRecordDefinition recordDef = TransformDefinition.RecordDefById(revision.RecordId);
            TransformRecordField field = recordDef.FieldByName(revision.FieldName);
            field.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, revision.NewFieldName);
            field.Name = revision.NewFieldName;
            revisionPropagateList.Add(revision);
        }

        public TransformRecordDefinition AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId)
        {
            // The parent id is taken from the parent record's own parent, redirected to the
            // copy-children record when that parent is the from record.
            string parentId = DetermineParentIdForRecord(parentTfmRecDef.ParentRecordId);  
            TransformRecordDefinition recordDef = TransformDefinition.CreateTransformRecord(newRecordId, parentTfmRecDef);
            // Set explicitly so that the redirected parent id, not the parent record's, is what
            // the new record holds.
            recordDef.SetParentRecordId(parentId);
            foreach (TransformRecordField fld in parentTfmRecDef)
            {
                TransformRecordField tfmFld = recordDef.CreateField(fld.Name, fld.HashCode);
                tfmFld.Type = fld.Type;
                // The import name starts equal to the field name, which lets later revisions on
                // the source field find this copy.
                tfmFld.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, fld.Name);
            }
            return recordDef;
        }

        public override void RenameRecord(RecordRevision revision)
        {
            // Keeps the option naming the from record in step when that record is renamed; other
            // renames change nothing here.
            if (revision.RecordId == HeirarchyFromIdOption)
            {
                HeirarchyFromIdOption = revision.NewRecordId;
            }
        }

        public void ChangeParentId(
                                      RecordRevision revision
                                     ,RevisionList revisionPropagateList
                                   )
        {
            string parentId = DetermineParentIdForRecord(revision.NewParentId);
            if(parentId != revision.NewParentId)
            {
                // The revision is updated so the propagated change carries the parent id actually
                // used.
                revision.NewParentId = parentId;
            }
            TransformDefinition[revision.RecordId].SetParentRecordId(parentId);
            revisionPropagateList.Add(revision);
        }

        public override void DeleteField(
                            RecordRevision revision
                          , RevisionList revisionPropagateList
                          )
        {
            // A delete fans out to the record itself and, for the from record, to its output
            // records.
            List<string> rcdIdDeleteList = TranslateInputRecordIdToOutputs(revision.RecordId);
            foreach (string recordId in rcdIdDeleteList)
            {
                TransformRecordDefinition recordDef = TransformDefinition.RecordDefById(recordId);
                string fldAttrName = GlobalResources.XML_ATTR_FLD_NAME;
                bool requiresParentRcdFlds = false;
                // Records fed by the parent's field list match the deleted field through its
                // import name; other records match it by name.
                if (RequiresParentRecordFieldList(recordId))
                {
                    fldAttrName = GlobalResources.XML_ATTR_IMPORT_FLD_NAME;
                    requiresParentRcdFlds = true;
                }
                foreach (TransformRecordField fldDef in recordDef.FieldsByAttributeValue(fldAttrName, revision.FieldName))
                {
                    if (requiresParentRcdFlds)
                    {
                        // Each match gets its own copy of the revision with the local field name
                        // and record id. Its local name may differ from the source name after
                        // renames.
                        RecordRevision rvsn = revision.MemberwiseClone();
                        rvsn.FieldName = fldDef.Name;
                        rvsn.RecordId = recordId;
                        revisionPropagateList.Add(rvsn);
                    }
                    else
                    {
                        revisionPropagateList.Add(revision);
                    }
                    recordDef.DeleteFieldByName(fldDef.Name);
                }
            }
        }

        public void OnRecordDelete(
                          RecordRevision revision
                        , RevisionList revisionPropagateList
                      )
        {
            // Deleting the from record queues a DeleteRecord revision for each of its output
            // descendants, and then clears the option.
            if (revision.RecordId == HeirarchyFromIdOption)
            {
                foreach (string recordId in TranslateInputRecordIdToOutputs(revision.RecordId))
                {
                    // The from record is skipped because its own deletion is the incoming
                    // revision.
                    if (revision.RecordId != recordId)
                    {
                        TransformRecordDefinition recordDef = TransformDefinition[recordId];
                        RecordRevision newRev = new RecordRevision(RevisionType.DeleteRecord);
                        newRev.RecordId = recordDef.RecordId;
                        revisionPropagateList.Add(newRev);
                    }
                }
                HeirarchyFromIdOption = string.Empty;
            }
            return;
        }

        public override void ChangeFieldType(
                                        RecordRevision revision
                                      , RevisionList revisionPropagateList
                                      )
        {
            // A type change on a from-record field is applied to every matching field in the
            // output records, with one revision per field using its local name.
            if (revision.RecordId == HeirarchyFromIdOption)
            {

                foreach (string recordId in TranslateInputRecordIdToOutputs(revision.RecordId))
                {
                    TransformRecordDefinition recordDef = TransformDefinition[recordId];
                    foreach (TransformRecordField fldDef in recordDef.FieldsByAttributeValue(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, revision.FieldName))
                    {
                        fldDef.Type = revision.FieldType;
                        RecordRevision newRev = new RecordRevision(fldDef.Name, string.Empty, RevisionType.ChangeFldType);
                        newRev.RecordId = recordDef.RecordId;
                        newRev.FieldType = revision.FieldType;
                        revisionPropagateList.Add(newRev);
                    }
                }
            }
            else
            {
                base.ChangeFieldType(revision, revisionPropagateList);
            }
        }

        public override void ChangeFieldHash(
                                RecordRevision revision
                              , RevisionList revisionPropagateList
                              )
        {
            if (revision.RecordId == HeirarchyFromIdOption)
            {

                foreach (string recordId in TranslateInputRecordIdToOutputs(revision.RecordId))
                {
                    TransformRecordDefinition recordDef = TransformDefinition[recordId];
                    foreach (TransformRecordField fldDef in recordDef.FieldsByAttributeValue(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, revision.FieldName))
                    {
                        // The from record takes the new hash, and each other output record's field
                        // gets a newly generated hash instead.
                        string hash = recordDef.RecordId == HeirarchyFromIdOption ? revision.NewFieldHash : TransformDefinition.JobDefinition.GenerateHash();
                        fldDef.HashCode = hash;
                        RecordRevision newRev = new RecordRevision(fldDef.Name, string.Empty, RevisionType.ChangeFieldHash);
                        newRev.RecordId = recordDef.RecordId;
                        newRev.NewFieldHash = hash;
                        revisionPropagateList.Add(newRev);
                    }
                }
            }
            else
            {
                base.ChangeFieldHash(revision, revisionPropagateList);
            }
        }

        public override void ChangeRecordHash(
                              RecordRevision revision
                            , RevisionList revisionPropagateList
                            )
        {
            if (revision.RecordId == HeirarchyFromIdOption)
            {
                // The from record is excluded, and each of its output descendants gets a newly
                // generated record hash. A hash change on any other record does nothing here.
                foreach (string recordId in TranslateInputRecordIdToOutputs(revision.RecordId).Except(new string[] { HeirarchyFromIdOption }))
                {
                    TransformRecordDefinition recordDef = TransformDefinition[recordId];
                    string hash = TransformDefinition.JobDefinition.GenerateHash();
                    recordDef.HashCode = hash;
                    RecordRevision newRev = new RecordRevision(RevisionType.ChangeRecordHash);
                    newRev.RecordId = recordDef.RecordId;
                    newRev.NewRecordHash = hash;
                    revisionPropagateList.Add(newRev);
                }
            }
            return;
        }

        public IOControllerType[] SupportedIOControllers
        {
            get
            {
                // No IO controllers are listed; reading this property throws.
                throw new NotSupportedException();
            }
        }

        public TransformRecordFieldSort FieldSort => throw new NotSupportedException();
        public bool IsSortable
        {
            get { return false; }
        }

        private List<string> GetChildrenRecordIds(string inputRecordId)
        {
            List<string> childrenRecIds = new List<string>();
            // Depth first: for A with children B (child D) and C, the result is [B, D, C].
            foreach(TransformRecordDefinition recordDef in TransformDefinition.TransformRecordsByParent(inputRecordId))
            {
                childrenRecIds.Add(recordDef.RecordId);
                childrenRecIds.AddRange(GetChildrenRecordIds(recordDef.RecordId));
            }
            return childrenRecIds;
        }

        private string DetermineParentIdForRecord(string plannedParentId)
        {
            string hFromId = HeirarchyFromIdOption;
            // Redirects only when a from record is set and it is the planned parent; any other
            // planned parent is returned unchanged.
            if (!string.IsNullOrEmpty(hFromId) && hFromId == plannedParentId)
            {
                // Once the copy-children option exists, its value wins, even if the from record
                // has since been renamed.
                if (TransformDefinition.Options.HasProperty(GlobalResources.XML_ATTR_TFM_HEIR_COPY_CHILDREN_OPT))
                {
                    return CopyChildrenToRecordOption;
                }
                // On first use the option is set to the from id itself. For example, with from "A"
                // and no option, planned parent "A" stores "A" and returns "A".
                CopyChildrenToRecordOption = hFromId;
                return hFromId;
            }
            return plannedParentId;
        }
    }
}
