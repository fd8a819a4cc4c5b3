using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Revisioning
{
    internal class AddRecordCommand : RecordRevisionCommand
    {
        public override void Execute(ITransformTableAdapter transformTableAdapter, TransformDefinition transformDef, RecordRevision revision,
                                        RevisionPass revisionPass)
        {
            if (revisionPass != RevisionPass.FirstPass)
                return;
            base.Execute(transformTableAdapter, transformDef, revision, revisionPass);

            //Check for null parent id and throw if detected
            if (revision.ParentId == null)
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.REV_PROP_ADD_NEW_REC_NULL_PARENT, revision.RecordId, _tfmId));

            RecordRevision clone = revision;
            string recordId = clone.RecordId;   // Keep original name until we confirm that no name conflict arises from any renaming. If very renamable recordids are supported, then we need to ignore duplicates and just make sure each attribute/virtual record Ids are the same for each underlying connector
            if (_adapter.AutoAddRecordToTransform(revision.ParentId))
            {
                // A duplicate id is renamed only when renamable records are supported. Otherwise
                // it throws.
                if (transformDef.HasRecord(recordId))
                {
                    if (_supportRenamableRecords)
                    {
                        recordId = transformDef.GenerateUniqueRecordId(recordId);

                        // Create a new revision to propagate
                        clone = clone.MemberwiseClone();
                        clone.RecordId = recordId;
                        // The hash is copied from the original, so the renamed copy keeps the same
                        // record hash.
                        clone.RecordHash = revision.RecordHash;
                    }
                    else
                        throw new JobDefinitionException(string.Format(JobDefinitionRsrc.REV_PROP_DUP_RECORD_ID_NEW, recordId, transformDef.TransformId));
                }

                TransformRecordDefinition recordDef = CreateRecord(transformDef, revision, recordId);
                // The propagated revision takes its parent id from the record that was actually
                // created, which may differ from the requested ParentId.
                clone.ParentId = recordDef.ParentRecordId;
                _revisionsToPropagate.Add(clone);
            }
        }
        private TransformRecordDefinition CreateRecord(TransformDefinition transformDef, RecordRevision revision, string newRecId)
        {
            // Look up the record definition in the parent transform.
            TransformRecordDefinition parentRecordDef = transformDef.ParentTransform[revision.RecordId];

            // Call the overridden AddRecord function to perform platform specific addition of the record
            // this new record will insert into the destination transform upon creatation as well.
            TransformRecordDefinition recordDef = _adapter.AddRecord(parentRecordDef, newRecId);

            // Amend references to parent record names...this will update the referenced parent ids to the new name of the
            // record of interest, without updating the ImportId, which is needed should a rename occur later
            if (_supportRenamableRecords)
            {
                string currParentRecordId = parentRecordDef.RecordId;
                foreach (TransformRecordDefinition recDef in transformDef.RecordsByAttributeValue(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, revision.ParentId))
                {
                    string recDefId = recDef.RecordId;
                    // This reparents to any record that carries the parent's import id but has a
                    // different current id. If several match, the last one wins.
                    if (currParentRecordId != recDefId)
                    {
                        recordDef.SetParentRecordId(recDefId);
                    }
                }
            }
            return recordDef;
        }
    }
}
