/*
 * Applies a record-hash revision on the first pass. With renamable records, the definition is
 * found through its import id attribute. Only when exactly one definition matches is its hash
 * updated and a new revision queued, keyed by that definition's record id. Otherwise the
 * definition is looked up by the revision's record id and the incoming revision itself is queued.
 */
using Pelrobex.Resources;
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Revisioning
{
    internal class ChangeRecordHashCommand : RecordRevisionCommand
    {
        public override void Execute(ITransformTableAdapter transformTableAdapter, TransformDefinition transformDef, RecordRevision revision,
                                        RevisionPass revisionPass)
        {
            if (revisionPass != RevisionPass.FirstPass)
                return;

            TransformRecordDefinition recDef = null;


            base.Execute(transformTableAdapter, transformDef, revision, revisionPass);
            if (_supportRenamableRecords)
            {
                List<TransformRecordDefinition> recDefs = transformDef.RecordsByAttributeValue(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, revision.RecordId);
                // Zero or several matches leave recDef null, so only the adapter sees the new
                // hash.
                if (recDefs.Count == 1)
                    recDef = recDefs[0];

                _adapter.ChangeRecordHash(revision, _revisionsToPropagate);
                if (recDef != null)
                {
                    recDef.HashCode = revision.NewRecordHash;
                    // Built fresh, this revision is keyed by recDef.RecordId rather than by the
                    // import id used to find the definition.
                    RecordRevision rrev = new RecordRevision(RevisionType.ChangeRecordHash);
                    rrev.RecordId = recDef.RecordId;
                    rrev.NewRecordHash = revision.NewRecordHash;
                    _revisionsToPropagate.Add(rrev);
                }
            }
            else
            {
                // The adapter is called before the lookup, so it runs even when no definition is
                // found and nothing is queued.
                _adapter.ChangeRecordHash(revision, _revisionsToPropagate);
                recDef = transformDef.RecordDefById(revision.RecordId);
                if (recDef != null)
                {
                    recDef.HashCode = revision.NewRecordHash;
                    _revisionsToPropagate.Add(revision);
                }
            }
        }
    }
}
