namespace Pelrobex.JobDefinition.Revisioning
{
    internal class ChangeParentIdCommand : RecordRevisionCommand
    {

        private TransformRecordDefinition _recDef;
        public override void Execute(ITransformTableAdapter transformTableAdapter, TransformDefinition transformDef, RecordRevision revision,
                                        RevisionPass revisionPass)
        {
            if (revisionPass != RevisionPass.FirstPass)
                return;
            base.Execute(transformTableAdapter, transformDef, revision, revisionPass);

            _recDef = transformDef.RecordDefById(revision.RecordId);

            RecordRevision targetRevision = revision;
            // Handle regular modification of field
            if (_supportRenamableRecords)
            {
                // Use the first output name. In this instance it must be assumed that the record rname across all 
                // target connectors is the same
                var outputRecordIds = _adapter.TranslateInputRecordIdToOutputs(targetRevision.RecordId);
                // Both the record and its new parent take the first output id. An unmapped parent
                // keeps its input id.
                if (outputRecordIds.Count > 0)
                {
                    targetRevision = targetRevision.MemberwiseClone();
                    targetRevision.RecordId = outputRecordIds[0];

                    // Do similar for the parent.
                    var outputParentIds = _adapter.TranslateInputRecordIdToOutputs(targetRevision.NewParentId);
                    if (outputParentIds.Count > 0)
                    {
                        targetRevision.NewParentId = outputParentIds[0];
                    }
                }
            }

            _adapter.ChangeParentId(targetRevision, _revisionsToPropagate);
        }
    }
}
