using System.Linq;

namespace Pelrobex.JobDefinition.Revisioning
{
    internal class DeleteRecordCommand : RecordRevisionCommand
    {
        public override void Execute(ITransformTableAdapter transformTableAdapter, TransformDefinition transformDef, RecordRevision revision,
            RevisionPass revisionPass)
        {
            if (revisionPass != RevisionPass.FirstPass)
                return;
            base.Execute(transformTableAdapter, transformDef, revision, revisionPass);

            // If attributes are supported then we positively need to used the new ImportId to look up the corresponding revisionId
            // Otherwise, if it doesn't support attributes (VDW), we still need to use the revisionId, for the foreseeable future, since thhe
            // revisionId and the recordID are Ids to their corresponding virtual id
            if (_supportRenamableRecords)
            {
                // When the id has no output mapping, nothing is propagated or deleted.
                if (_adapter.TranslateInputRecordIdToOutputs(revision.RecordId).Count > 0)
                {
                    RecordRevision clone = revision.MemberwiseClone();
                    clone.RecordId = _adapter.TranslateInputRecordIdToOutputs(revision.RecordId).FirstOrDefault();
                    _revisionsToPropagate.Add(clone);
                    _adapter.OnRecordDelete(clone, _revisionsToPropagate);

                }
            }
            else
            {
                _revisionsToPropagate.Add(revision);
                _adapter.OnRecordDelete(revision, _revisionsToPropagate);
            }
            // Every DeleteRecord in the list is removed from transformDef, including any the
            // adapter added in OnRecordDelete.
            foreach (RecordRevision revsToCleanUp in _revisionsToPropagate)
            {
                if (revsToCleanUp.RevisionType == RevisionType.DeleteRecord)
                    transformDef.DeleteRecord(revsToCleanUp.RecordId, true);
            }
        }
    }
}
