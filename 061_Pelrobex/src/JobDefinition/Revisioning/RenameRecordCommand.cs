/*
 * Renames a record on the first pass. With renamable records, the adapter performs the rename, and
 * a single definition matched by import id gets only that attribute set to the new id; nothing is
 * queued. Otherwise, the definition found by the old id gets its children re-pointed and its own
 * id reset, and the revision is queued.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Revisioning
{
    class RenameRecordCommand : RecordRevisionCommand
    {

        /// <summary>
        /// Renames a record, supporting renamable record ids.
        /// </summary>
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
                // Zero or several matches leave recDef null, so only the adapter's rename takes
                // effect.
                if (recDefs.Count == 1)
                    recDef = recDefs[0];


                _adapter.RenameRecord(revision);
                if (recDef != null)
                {
                    recDef.Attributes.SetAttribute(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, revision.NewRecordId);
                }
            }
            else
            {
                _adapter.RenameRecord(revision);
                // The lookup uses the old record id, which the definition still holds until
                // SetRecordId below.
                recDef = transformDef.RecordDefById(revision.RecordId);
                if (recDef != null)
                {
                    // Set all child parentrecord ids to the new name
                    foreach (TransformRecordDefinition rec in recDef.ChildrenRecords)
                    {
                        rec.SetParentRecordId(revision.NewRecordId);
                    }

                    // Reset the record definition id
                    recDef.SetRecordId(revision.NewRecordId);
                    // Only this branch queues the revision, and only when the definition was
                    // found.
                    _revisionsToPropagate.Add(revision);
                }
            }

        }

    }
}
