/*
 * Applies an add-field revision on the first pass only. For each output record id the adapter maps
 * the input record to, it adds the field through the adapter when the output passes the
 * selectable-field test, then queues a revision for propagation.
 */
namespace Pelrobex.JobDefinition.Revisioning
{
    internal class AddFieldCommand : FieldRevisionCommand
    {
        public override void Execute(ITransformTableAdapter transformTableAdapter, TransformDefinition transformDef, RecordRevision revision,
                                        RevisionPass revisionPass)
        {
            if (revisionPass != RevisionPass.FirstPass)
                return;

            base.Execute(transformTableAdapter, transformDef, revision, revisionPass);

            foreach (string outputId in _adapter.TranslateInputRecordIdToOutputs(revision.RecordId))

            {

                // Only perform record operation if not an oracle:nested_table or other non selectable field id 
                if (!_adapter.SupportsSelectableFields(outputId))
                {
                    _adapter.AddField(outputId, revision);

                    if (_supportsRenamableFields || _supportRenamableRecords)
                    {
                        // When fields or records are renamable, each output gets its own clone
                        // carrying that output id, so the incoming revision keeps its input id.
                        RecordRevision clone = revision.MemberwiseClone();
                        clone.RecordId = outputId;
                        _revisionsToPropagate.Add(clone);

                    }
                    else
                        _revisionsToPropagate.Add(revision);
                }
            }
        }
    }
}
