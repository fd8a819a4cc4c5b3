/*
 * Applies field revisions to a reader transform's record definitions: rename, add, delete, type
 * change, hash change and hash swap. Each change records follow-up revisions in the caller's
 * propagate list. Record-level revisions are no-ops here, and records are never propagated to
 * child transforms. When a parent transform exists, incoming record ids fan out to this
 * transform's records, and fields are matched by their import-name attribute. RunAction is the
 * shared loop that finds a field by hash in every record and applies a change to it. Connecting
 * and removing a parent adds and strips the fields inherited from the parent's top record.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    public class ReaderTransformAdapter : TableAdapter
    {
        protected const string DEFAULT_FLAT_DS_RECORD_ID = "Record";
        /// <summary>
        /// Delegate that yields the IO controller adapter for this transform. ReaderTransformSetup
        /// constructs the adapter with null, so GetIOControllerAdapter can only be used when a
        /// delegate was supplied.
        /// </summary>
        private readonly LoadIOControllerAdapter _loadControllerAdapter;

        public ReaderTransformAdapter(TransformDefinition transformDefinition,
            LoadIOControllerAdapter loadControllerAdapter)
            : base(transformDefinition)
        {
            _loadControllerAdapter = loadControllerAdapter;
        }

        public override bool RecordPropagatesToChildTransform(string parentRecordId)
        {
            return false;
        }

        public bool AutoAddRecordToTransform(string parentRecordId)
        {
            return false;
        }

        public virtual void ChangeParentId(RecordRevision revision, RevisionList revisionList) {}

        public virtual void OnRecordDelete(RecordRevision revision, RevisionList revisionPropagateList) {}

        /// <summary>
        /// Without a parent, an id maps to itself. The parent's top record id fans out to every
        /// record id in this transform. For example, parent top "Record" with local records
        /// ["R1","R2"] yields ["R1","R2"], and any other id maps to itself.
        /// </summary>
        public override List<string> TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            if (TransformDefinition.ParentTransform == null)
            {
                return new List<string> { inputRecordId };
            }
            if (TransformDefinition.ParentTransform.TopRecordDefinition.RecordId == inputRecordId)
            {
                return TransformDefinition.RecordIdList();
            }
            return new List<string> { inputRecordId };
        }

        public override void RenameField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            RunAction(fldDef => fldDef.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, revision.NewFieldName), revision);
        }

        /// <summary>
        /// Creates the field in the named record, then marks it as imported when the parent's top
        /// record already holds a field with the same hash. The revision's FieldName is overwritten
        /// with the name the new field actually received, so later propagation uses that name.
        /// </summary>
        public override TransformRecordField AddField(string recordId, RecordRevision revision)
        {
            var newFieldDef = AddField(TransformDefinition[recordId],
                revision.FieldName, revision.FieldHash, revision.FieldType, true);
            var parentTfmRecordDef = TransformDefinition.ParentTransform?.TopRecordDefinition;
            if (parentTfmRecordDef != null)
            {
                if (parentTfmRecordDef.FieldByHash(revision.FieldHash) != null)
                {
                    newFieldDef
                        .SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true);
                }
            }
            ((ITransformTableAdapter)this).InitialiseField(newFieldDef,false);
            revision.FieldName = newFieldDef.Name;
            return newFieldDef;
        }

        /// <summary>
        /// For each output record, fields are matched on the plain field-name attribute when there
        /// is no parent, or on the import-name attribute when there is one. With a parent, each
        /// matched field yields a cloned revision carrying that field's local name and record id.
        /// The method returns after the first record that had any match, leaving later records
        /// untouched. A record without attribute matches falls back to deletion by field name.
        /// </summary>
        public override void DeleteField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            var inputRecordIdList = TranslateInputRecordIdToOutputs(revision.RecordId);
            foreach (var inputRecordId in inputRecordIdList)
            {
                var recordDef = TransformDefinition.RecordDefById(inputRecordId);
                var hashFieldName = GlobalResources.XML_ATTR_FLD_NAME;
                var propagate = false;

                if (TransformDefinition.ParentTransform != null)
                {
                    //Not all transforms will need to propogate a field from a data source up the transform tree. If a transform
                    //required a field to be deleted in the relevant parent transform we can propagated a field removal
                    hashFieldName = GlobalResources.XML_ATTR_IMPORT_FLD_NAME;
                    propagate = true;
                }
                var deleted = false;
                foreach (var fldDef in recordDef.FieldsByAttributeValue(hashFieldName, revision.FieldName))
                {
                    deleted = true;
                    if (propagate)
                    {
                        var propagateRevision = revision.MemberwiseClone();
                        propagateRevision.FieldName = fldDef.Name;
                        propagateRevision.RecordId = inputRecordId;
                        revisionPropagateList.Add(propagateRevision);
                    }
                    else
                    {
                        revisionPropagateList.Add(revision);
                    }
                    recordDef.DeleteFieldByHashCode(fldDef.HashCode);
                }
                if (deleted)
                {
                    return;
                }
                // Fallback for fields that carry no matching attribute: delete by the field's own
                // name, if present.
                if (!recordDef.HasField(revision.FieldName))
                {
                    continue;
                }
                recordDef.DeleteFieldByName(revision.FieldName);
                revisionPropagateList.Add(revision);
            }
        }

        public override void RenameRecord(RecordRevision revision)
        {
        }

        public override void AddRecord(RecordRevision revision)
        {
        }

        public override void ChangeRecordParentId(RecordRevision revision,RevisionList revisionPropagateList)
        {
        }

        /// <summary>
        /// Every field with the revision's hash, in every record, takes the new type. A
        /// ChangeFldType revision is added for each one, carrying that field's local name and
        /// record id.
        /// </summary>
        public override void ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList)
        {
            RunAction(fldDef =>
            {
                fldDef.Type = revision.FieldType;
                revisionPropagateList.Add(new RecordRevision(fldDef.Name, null, RevisionType.ChangeFldType) { RecordId = fldDef.RecordDefinition.RecordId, FieldType = revision.FieldType });
            }, revision);
        }

        public override void ChangeRecordHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
        }

        /// <summary>
        /// The follow-up revision names the field and carries the new hash, because the old hash no
        /// longer identifies it after this assignment.
        /// </summary>
        public override void ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
            RunAction(fldDef =>
            {
                fldDef.HashCode = revision.NewFieldHash;
                revisionPropagateList.Add(new RecordRevision(fldDef.Name, null, RevisionType.ChangeFieldHash) { RecordId = fldDef.RecordDefinition.RecordId, NewFieldHash = revision.NewFieldHash });
            }, revision);
        }

        /// <summary>
        /// Requires an AggregateRevision of type SwapFieldHash with exactly two members; otherwise
        /// a JobDefinitionException is thrown. In each output record, both fields are found by
        /// import name. If either is missing, the error lists the missing names, such as "A,B".
        /// </summary>
        public override void SwapFieldHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
            var recordFieldRevision = revision as AggregateRevision;
            (recordFieldRevision != null && recordFieldRevision.RevisionType == RevisionType.SwapFieldHash && recordFieldRevision.Count == 2)
                .Check<JobDefinitionException>(JobDefinitionRsrc.REV_PROP_FLD_HASH_SWAP_AGG_ARG);
            TranslateInputRecordIdToOutputs(revision.RecordId).ForEach(recordId =>
            {
                var recordDef = TransformDefinition.RecordDefById(recordId);
                // Step 1: Check if the fields about to be swapped exist. 
                var fld1 = recordDef.FieldsByAttributeValue(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, recordFieldRevision[0].FieldName).FirstOrDefault();
                var fld2 = recordDef.FieldsByAttributeValue(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, recordFieldRevision[1].FieldName).FirstOrDefault();

                var nonExistingFields = new List<string>();
                if (fld1 == null)
                {
                    nonExistingFields.Add(recordFieldRevision[0].FieldName);
                }
                if (fld2 == null)
                {
                    nonExistingFields.Add(recordFieldRevision[1].FieldName);
                }

                (fld1 != null && fld2 != null).Check<JobDefinitionException>(JobDefinitionRsrc.REV_PROP_FLD_HASH_SWAP_FLDS_NULL, string.Join(",",nonExistingFields.ToArray()));

                // Step 2: Swap hash codes
                fld1.HashCode = TransformDefinition.JobDefinition.GenerateHash();
                // fld2 is assigned before fld1, and fld1 holds a freshly generated hash in
                // between. So when the two new hashes are each other's old ones, the fields never
                // carry the same hash at the same moment.
                fld2.HashCode = recordFieldRevision[1].NewFieldHash;
                fld1.HashCode = recordFieldRevision[0].NewFieldHash;
                // Each output record gets its own copy of the revision, carrying its own record id.
                RecordRevision newRevision = revision.MemberwiseClone();
                newRevision.RecordId = recordId;
                revisionPropagateList.Add(newRevision);
            });
        }


        /// <summary>
        /// When the transform already has records, no record is created: the top record is
        /// refreshed with the parent's fields and returned, and recordId is ignored. Otherwise a
        /// new record is created under the given parent record, and the parent's fields are copied
        /// into it.
        /// </summary>
        public virtual TransformRecordDefinition AddRecord(TransformRecordDefinition parentTfmRecDef, string recordId)
        {
            if (TransformDefinition.TransformRecordCount() > 0)
            {
                // Shortcut as a hack
                var willFieldNameClash = WillParentCauseFieldNameClash(TransformDefinition.TopRecordDefinition.FieldIds());
                AddFieldsFromParentTransform(willFieldNameClash);
                return TransformDefinition.TopRecordDefinition;
            }

            var recordDefinition = TransformDefinition.CreateTransformRecord(recordId, parentTfmRecDef);
            CopyParentFieldsToRecordDefinition(recordDefinition, "",null);

            return recordDefinition;
        }

        public bool ParentHasFields()
        {
            // True only when a parent exists, has a top record, and that record has at least one
            // field.
            return TransformDefinition.ParentTransform?.TopRecordDefinition != null && TransformDefinition.ParentTransform.TopRecordDefinition.FieldCount() > 0;
        }

        /// <summary>
        /// Links this transform to the parent and builds or refreshes its record from the parent's
        /// top record when the parent has records. It always returns an empty list.
        /// </summary>
        public override RevisionList TryConnectParent(TransformDefinition parentTfmDef, TableAdapterFactory tableAdapterFactory,bool confirmAddMissingFields = false,  bool confirmRemoveExtraFields = false)
        {
            parentTfmDef.CheckArgumentNotNull(nameof(parentTfmDef));
           TransformDefinition.ParentId = parentTfmDef.TransformId;
            if (parentTfmDef.TransformRecordCount() > 0)
            {
                AddRecord(parentTfmDef.TopRecordDefinition, parentTfmDef.TopRecordDefinition.RecordId);
            }
            return new RevisionList();
        }

        /// <summary>
        /// Before the base removal, strips from every local record each field whose hash matches a
        /// field of the parent's top record. If the parent has no fields, the base removal runs
        /// directly.
        /// </summary>
        public override RevisionList TryRemoveParent()
        {
            if (!ParentHasFields())
            {
                return base.TryRemoveParent();
            }
            var parentTopRecDef = TransformDefinition.ParentTransform.TopRecordDefinition;
            foreach (var recDef in TransformDefinition)
            {
                foreach (var parentFldDef in parentTopRecDef)
                {
                    if (recDef.FieldByHash(parentFldDef.HashCode) != null)
                    {
                        recDef.DeleteFieldByHashCode(parentFldDef.HashCode);
                    }
                }
            }
            return base.TryRemoveParent();
        }

        private delegate void ProcessField(TransformRecordField fldDef);

        /// <summary>
        /// Looks the revision's field hash up in every record of this transform and runs the action
        /// on each match. Records without the field are skipped.
        /// </summary>
        private void RunAction(ProcessField action, RecordRevision revision)
        {
            foreach (var recordDefinition in TransformDefinition)
            {
                var fldDef = recordDefinition.FieldByHash(revision.FieldHash);
                if (fldDef != null)
                {
                    action(fldDef);
                }
            }
        }

        /// <summary>
        /// Runs only when a parent with at least one record exists. For each parent field it
        /// creates a same-named field of the same type, tagged with the parent name as import name,
        /// the import flag set and a key id of 0.
        /// </summary>
        protected void SpliceParentFields(TransformRecordDefinition recordDefinition)
        {
            if (TransformDefinition.ParentTransform != null && TransformDefinition.ParentTransform.TransformRecordCount() > 0)
            {
                foreach (var parentFldDef in ParentFields)
                {
                    var fldDef = recordDefinition.CreateField(parentFldDef.Name);
                    fldDef.Type = parentFldDef.Type;
                    fldDef.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, parentFldDef.Name); 
                    fldDef.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true);
                    fldDef.SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID, 0);
                }
            }
        }

        protected IOControllerAdapter GetIOControllerAdapter()
        {
            return _loadControllerAdapter(TransformDefinition);
        }

        /// <summary>
        /// True if any parent field already appears under the prefixed name. For example, with
        /// prefix "P_" and parent field "Id", a local field "P_Id" counts as renamed.
        /// </summary>
        protected bool ParentFieldsHaveRenamed(TransformRecordDefinition recDef)
        {
            var fieldPrefix = ParentFieldPrefix;
            return ParentFields.Any(fldDef => recDef.HasField((fieldPrefix + fldDef.Name)));
        }

        /// <summary>
        /// Skips the work if the prefix has already been applied. Otherwise it builds one
        /// RenameField revision for each local field sharing a hash with a parent field, renames
        /// those fields, and then propagates the revisions from this transform.
        /// </summary>
        protected void RenameFieldsFromParent(TableAdapterFactory tableAdapterFactory,
                                                 ITransformTableAdapter currentTransformTableAdapter, TransformRecordDefinition recordDefinitionInCurrentTransform)
        {
            if (ParentFieldsHaveRenamed(recordDefinitionInCurrentTransform))
            {
                return;
            }

            var prefix = ParentFieldPrefix;
            var revisionList = new RevisionList(ParentFields.Where(parentFldDef => recordDefinitionInCurrentTransform.FieldByHash(parentFldDef.HashCode) != null)
                .Select(parentFldDef => recordDefinitionInCurrentTransform.FieldByHash(parentFldDef.HashCode))
                .Select(fldInCurrentRecDef => new RecordRevision(RevisionType.RenameField)
                {
                    RecordId = recordDefinitionInCurrentTransform.RecordId, FieldHash = fldInCurrentRecDef.HashCode,
                    FieldName = fldInCurrentRecDef.Name, NewFieldName = prefix + fldInCurrentRecDef.Name
                }));
            //We must supress field map syncing on the record definition as the names of fields change. We wouldnt want the transaction
            //to start the  propagation update of parent maps while we are in the process of performing the updates.
            recordDefinitionInCurrentTransform.TransformDefinition.BeginTransaction();
            foreach (var revision in revisionList)
            {
                // The lookup uses the old name held in the revision, so it must run before the
                // name is replaced.
                recordDefinitionInCurrentTransform.FieldByName(revision.FieldName).Name = revision.NewFieldName;
            }
            recordDefinitionInCurrentTransform.TransformDefinition.CommitChanges();
            var revisionPropagator = new RevisionPropagator(tableAdapterFactory, TransformDefinition);
            revisionPropagator.PropagateRevision(revisionList, false, null);
        }
    }
}
