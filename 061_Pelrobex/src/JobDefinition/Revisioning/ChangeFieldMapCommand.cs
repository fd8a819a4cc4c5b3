/*
 * Applies a field-map revision on every pass, but only when the adapter is a
 * CustomConnectorTransformAdapter. On the first pass the map is applied once and nothing is
 * queued. On later passes the map is applied for each output record id, and a ChangeFieldHash
 * clone is queued per output under the new field name.
 */
namespace Pelrobex.JobDefinition.Revisioning
{
    internal class ChangeFieldMapCommand : FieldRevisionCommand
    {
        public override void Execute(ITransformTableAdapter transformTableAdapter, TransformDefinition transformDef, RecordRevision revision,
                                        RevisionPass revisionPass)
        {
            base.Execute(transformTableAdapter, transformDef, revision, revisionPass);
            foreach (string outputId in _adapter.TranslateInputRecordIdToOutputs(revision.RecordId))
            {
                CustomConnectorTransformAdapter adapter = _adapter as CustomConnectorTransformAdapter;
                if (adapter != null)
                {
                    adapter.ChangeFieldMap(revision, revisionPass);
                    // The break means the first pass calls ChangeFieldMap once, however many
                    // outputs there are. With no output ids the adapter is never called at all.
                    if (revisionPass == RevisionPass.FirstPass)
                        break;
                    RecordRevision clone = revision.MemberwiseClone();
                    clone.RecordId = outputId;
                    clone.RevisionType = RevisionType.ChangeFieldHash;
                    clone.FieldName = revision.NewFieldName;
                    _revisionsToPropagate.Add(clone);
                }
            }
        }
    }
}
