/*
 * Keeps the records and fields of a transform in step with revisions made to its input. An input
 * record maps to the output records whose import-id attribute holds its id, and an input field
 * maps to the output fields whose import-field-name attribute holds its name. Most revision
 * handlers send the work through RunAction, which walks every matching output field in every
 * mapped record. Handlers that change output fields add revisions to the propagate list, each
 * carrying the output record id and field name, so later transforms get the change in their own
 * terms.
 */
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils;
using Pelrobex.Resources;
using System.Data;
using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition
{
    internal class RenamableAttributeTableAdapter : TableAdapter
    {
        /// <summary>
        /// Work applied by RunAction to one matched output field.
        /// </summary>
        private delegate void ProcessField(TransformRecordField fldDef);

        #region Construction
        public RenamableAttributeTableAdapter(TransformDefinition transformDefinition)
            : base(transformDefinition)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// TranslateInputRecordIdToOutputs reads this, so it has to be assigned before any revision
        /// is handled.
        /// </summary>
        protected virtual ITransformTableAdapter TransformTableAdapter { get; set; }
        #endregion

        #region Methods
        #region Public methods
        public override bool RecordPropagatesToChildTransform(string parentRecordId)
        {
            return false; // no parent record will propogate to child transform, because the record which contains a child tranform can never be renamed/added/deleted etc.
        }

        public override List<string> TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            // Without renamable-record support, the input id is the output id, so the result is
            // the one-item list holding that id.
            if (!TransformTableAdapter.SupportsRenamableRecords())
                return new List<string>() { inputRecordId };

            // The result can have zero, one or many ids, one for each output record whose
            // import-id attribute equals the input id.
            return TransformDefinition.RecordsByAttributeValue(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, inputRecordId).Select(recDef => recDef.RecordId).ToList();
        }
        #endregion

        #region INTERNAL
        #region AddRecordTransformHandler Methods
        /// <summary>
        /// Only the import-field-name attribute changes, so later lookups by the new input name
        /// still find the field. The output field keeps its name, and nothing is propagated.
        /// </summary>
        public override void RenameField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            RunAction(
                (fldDef) =>
                {
                    fldDef.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, revision.NewFieldName);
                }, revision);
        }

        /// <summary>
        /// The field is created directly in the record with the given id; this method does not
        /// translate the record id.
        /// </summary>
        public override TransformRecordField AddField(string recordId, RecordRevision revision)
        {
            TransformRecordDefinition recordDef = TransformDefinition.RecordDefById(recordId);
            string oldFieldName = revision.FieldName;
            string newFldname = oldFieldName;
            // If the input name is already taken in the record, the generated name differs from
            // it. The revision is then rewritten to carry the output name, which changes the
            // caller's object.
            newFldname = recordDef.GenerateUniqueFieldName(newFldname);
            revision.FieldName = newFldname;
            TransformRecordField fldDef = recordDef.CreateField(newFldname, revision.FieldHash);
            // The import attribute keeps the input name, which links the output field back to its
            // input field for later revisions.
            fldDef.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, oldFieldName);
            fldDef.Type = revision.FieldType;
            return fldDef;
        }

        public override void DeleteField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            // delete matching field on all records in new transform
            foreach (string recordId in TranslateInputRecordIdToOutputs(revision.RecordId))
            {
                TransformRecordDefinition recordDef = TransformDefinition.RecordDefById(recordId);
                string attributeName = GlobalResources.XML_ATTR_IMPORT_FLD_NAME;
                // One input field can match several output fields, and every match is deleted.
                List<TransformRecordField> fldsToDelete = recordDef.FieldsByAttributeValue(attributeName, revision.FieldName);
                foreach (TransformRecordField fieldDef in fldsToDelete)
                {
                    // create a copy of revision, so as not to change the original in case RevisionList contains a revision with the same FieldName as this
                    RecordRevision newRevision = revision.MemberwiseClone();
                    newRevision.FieldName = fieldDef.Name;
                    newRevision.RecordId = recordId;
                    revisionPropagateList.Add(newRevision);
                    // The propagated copy is added before the field is removed, and it holds the
                    // output field name taken from the field while it still exists.
                    recordDef.DeleteFieldByHashCode(fieldDef.HashCode);
                }
            }
        }
        #endregion

        #region AddRecordTransformHandler Methods
        public override void RenameRecord(RecordRevision revision)
        {
        }

        public override void AddRecord(RecordRevision revision)
        {
        }

        /// <summary>
        /// The revision's record id is used as it is, without translation through the import-id
        /// attribute.
        /// </summary>
        public override void ChangeRecordParentId(RecordRevision revision, RevisionList revisionPropagateList)
        {
            TransformRecordDefinition recordDef = TransformDefinition.RecordDefById(revision.RecordId);
            if (recordDef != null)
                recordDef.SetParentRecordId(revision.NewParentId);
            // The revision is propagated even when no record with that id exists here.
            revisionPropagateList.Add(revision);
        }
        #endregion

        public override void ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList)
        {
            RunAction(
                (fldDef) =>
                {
                    fldDef.Type = revision.FieldType;
                    // A new revision keyed by the output field name and output record id is
                    // propagated for each field changed.
                    revisionPropagateList.Add(new RecordRevision(fldDef.Name, null, RevisionType.ChangeFldType) { RecordId = fldDef.RecordDefinition.RecordId, FieldType = revision.FieldType });
                }, revision);
        }

        public override void ChangeRecordHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
        }

        public override void ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
            RunAction(
                (fldDef) =>
                {
                    // The output field takes the new hash, and a revision carrying the output
                    // field name and record id is propagated for each field changed.
                    fldDef.HashCode = revision.NewFieldHash;
                    revisionPropagateList.Add(new RecordRevision(fldDef.Name, null, RevisionType.ChangeFieldHash) { RecordId = fldDef.RecordDefinition.RecordId, NewFieldHash = revision.NewFieldHash });
                }, revision);
        }

        public override void SwapFieldHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
            AggregateRevision aggRev = revision as AggregateRevision;
            // The revision must be a SwapFieldHash aggregate with exactly two child revisions, one
            // for each field in the swap; otherwise a JobDefinitionException is thrown.
            ExceptionExtensions.Check<JobDefinitionException>(aggRev != null && aggRev.RevisionType == RevisionType.SwapFieldHash && aggRev.Count == 2, JobDefinitionRsrc.REV_PROP_FLD_HASH_SWAP_AGG_ARG);
            TranslateInputRecordIdToOutputs(revision.RecordId).ForEach(recordId =>
            {
                TransformRecordDefinition recordDef = TransformDefinition.RecordDefById(recordId);
                // In each output record, only the first field whose import name matches is
                // swapped.
                TransformRecordField fldDef1 = recordDef.FieldsByAttributeValue(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, aggRev[0].FieldName).FirstOrDefault();
                TransformRecordField fldDef2 = recordDef.FieldsByAttributeValue(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, aggRev[1].FieldName).FirstOrDefault();
                List<string> messList = new List<string>();
                if (fldDef1 == null)
                    messList.Add(aggRev[0].FieldName);
                if (fldDef2 == null)
                    messList.Add(aggRev[1].FieldName);
                // The error message lists every missing input name, joined by commas, for example
                // "A,B" when neither field is found.
                ExceptionExtensions.Check<JobDefinitionException>(fldDef1 != null && fldDef2 != null, JobDefinitionRsrc.REV_PROP_FLD_HASH_SWAP_FLDS_NULL, string.Join(",", messList.ToArray()));
                fldDef1.HashCode = TransformDefinition.JobDefinition.GenerateHash();
                // Each field ends up with the new hash from its own child revision.
                fldDef2.HashCode = aggRev[1].NewFieldHash;
                fldDef1.HashCode = aggRev[0].NewFieldHash;
                // A copy of the revision is made for each output record, so each one carries its
                // own record id.
                RecordRevision newRevision = revision.MemberwiseClone();
                newRevision.RecordId = recordId;
                revisionPropagateList.Add(newRevision);
            });
        }
        #endregion
        #endregion

        #region Private methods
        /// <summary>
        /// When no output field matches the revision's field name, the action is never called.
        /// </summary>
        private void RunAction(ProcessField action, RecordRevision revision)
        {
            TranslateInputRecordIdToOutputs(revision.RecordId).ForEach(recordId =>
            {
                TransformRecordDefinition recordDef = TransformDefinition.RecordDefById(recordId);
                recordDef.FieldsByAttributeValue(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, revision.FieldName).ForEach(fldDef =>
                {
                    action(fldDef);
                });
            });
        }
        #endregion
    }
}
