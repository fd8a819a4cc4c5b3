using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.JobDefinition.Schema;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.FieldMaps
{
    /// <summary>
    /// <see cref="IFieldSource"/> over acknowledged schema snapshots, falling back to the reader's
    /// intrinsic schema.  The parent fields of a record are its stored definition fields not bound
    /// to the paired snapshot record, then candidates for parent-transform fields the record lacks,
    /// then the snapshot record's fields in order: a stored field that matches by binding or name
    /// is reused, any other field is synthesised as a new reader field.
    /// </summary>
    public class AcknowledgedSchemaFieldSource : IFieldSource
    {
        private readonly ReaderSchemaStrategies _strategies;

        public AcknowledgedSchemaFieldSource()
            : this(ReaderSchemaStrategies.CreateDefault(null, null, null, null))
        {
        }

        public AcknowledgedSchemaFieldSource(ReaderSchemaStrategies strategies)
        {
            _strategies = strategies;
        }

        public bool UsesParentFields(TransformDefinition transformDefinition, string recordId)
        {
            return transformDefinition.HasRecord(recordId);
        }

        public IEnumerable<TransformRecordField> ParentFields(TransformDefinition transformDefinition, string sourceRecordId)
        {
            // A record that is not in the definition yields no parent fields.
            if (!transformDefinition.HasRecord(sourceRecordId))
                return new List<TransformRecordField>();

            TransformRecordDefinition recordDefinition = transformDefinition[sourceRecordId];
            TransformRecordDefinition synthesised = new TransformRecordDefinition(transformDefinition.JobDefinition.XmlHelper, transformDefinition);

            // These are the names already present in the stored record; synthesised candidates
            // must not reuse them.
            HashSet<string> takenNames = new HashSet<string>(StringComparer.Ordinal);

            foreach (TransformRecordField field in recordDefinition)
            {
                takenNames.Add(field.Name);
            }

            SchemaRecord record = PairAcknowledgedRecord(transformDefinition, recordDefinition);

            List<TransformRecordField> candidates = new List<TransformRecordField>();

            foreach (TransformRecordField field in recordDefinition)
            {
                // Without a paired snapshot record, every stored field is kept; otherwise only
                // stored fields not bound to the snapshot stay here, and the snapshot pass adds
                // the bound ones in snapshot order.
                if (record == null || !record.HasField(SourceBindingName(field)))
                    candidates.Add(field);
            }

            AddMissingParentCandidates(transformDefinition, recordDefinition, synthesised, takenNames, candidates);

            if (record != null)
            {
                AddSnapshotSequence(transformDefinition, recordDefinition, record, synthesised, takenNames, candidates);
            }

            return candidates;
        }

        // Fields of the parent transform's top record that this record lacks (by hash code and
        // name) are added as synthesised candidates carrying the parent field's type, with the
        // parent field's name as their binding.
        private static void AddMissingParentCandidates(
            TransformDefinition transformDefinition,
            TransformRecordDefinition recDef,
            TransformRecordDefinition synthesised,
            HashSet<string> takenNames,
            List<TransformRecordField> candidates)
        {
            TransformRecordDefinition parent = transformDefinition.ParentTransform?.TopRecordDefinition;

            if (parent == null)
                return;

            foreach (TransformRecordField field in parent)
            {
                // A parent field is skipped when this record has a field with the same hash code
                // or the same name.
                if (recDef.FieldByHash(field.HashCode) == null && !takenNames.Contains(field.Name))
                {
                    // The binding keeps the parent field's original name even if the candidate's
                    // generated name is different.
                    TransformRecordField candidate = synthesised.CreateField(synthesised.GenerateUniqueFieldName(field.Name), field.HashCode);
                    candidate.Type = field.Type;
                    candidate.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, field.Name);
                    takenNames.Add(field.Name);
                    candidates.Add(candidate);
                }
            }
        }

        // Each snapshot field either reuses the matching stored definition field or, when its name
        // is not yet taken, is synthesised as a new reader field.
        private void AddSnapshotSequence(
            TransformDefinition transformDefinition,
            TransformRecordDefinition recDef,
            SchemaRecord snapshotRecord,
            TransformRecordDefinition synthesised,
            HashSet<string> takenNames,
            List<TransformRecordField> candidates)
        {
            IReaderSchemaStrategy strategy;
            // The returned flag is ignored, so the strategy may be null when it is passed to
            // CreateReaderField.
            _strategies.TryGet((eInputReaderType)transformDefinition.TransformSubType, out strategy);

            foreach (SchemaField snapshotField in snapshotRecord.Fields)
            {
                TransformRecordField definitionMatch = FindDefinitionField(recDef, snapshotField.Name);

                if (definitionMatch != null)
                {
                    // A stored field can be added again here even if the first pass already added
                    // it; only synthesised fields are deduplicated by name.
                    candidates.Add(definitionMatch);
                }
                else if (!takenNames.Contains(snapshotField.Name))
                {
                    candidates.Add(SchemaChangeApplier.CreateReaderField(synthesised, snapshotField, snapshotRecord, strategy));
                    takenNames.Add(snapshotField.Name);
                }
            }
        }

        // A stored field is matched by its "datafield" binding attribute, else by name.
        private static TransformRecordField FindDefinitionField(TransformRecordDefinition recDef, string snapshotFieldName)
        {
            // When more than one field has the same binding, the first one is used.
            List<TransformRecordField> byBinding = recDef.FieldsByAttributeValue("datafield", snapshotFieldName);

            if (byBinding.Count > 0)
                return byBinding[0];

            return recDef.HasField(snapshotFieldName) ? recDef.FieldByName(snapshotFieldName) : null;
        }

        private static string SourceBindingName(TransformRecordField field)
        {
            string bindingAttribute = field.AttributeByName("datafield");

            return !string.IsNullOrEmpty(bindingAttribute) ? bindingAttribute : field.Name;
        }

        // The snapshot record paired to this record: matched by MatchKey against the record's
        // definition-derived snapshot, else by record id, else the top record when this is the
        // definition's top record.  No snapshot or a failed lookup yields null.
        private SchemaRecord PairAcknowledgedRecord(TransformDefinition transformDefinition, TransformRecordDefinition recDef)
        {
            try
            {
                SchemaSnapshot ack = SchemaAcknowledgementStore.Load(transformDefinition) ?? IntrinsicSnapshot(transformDefinition);

                if (ack == null)
                    return null;

                SchemaSnapshot definitionSnapshot = TransformDefinitionToSnapshot.ToSnapshot(transformDefinition);
                // Match keys come from the definition's own snapshot, so a record is paired by
                // path even if its id differs from the acknowledged one.
                SchemaRecord definitionRecord = definitionSnapshot.Records.Find(r => string.Equals(r.RecordId, recDef.RecordId, StringComparison.Ordinal));

                if (!string.IsNullOrEmpty(definitionRecord?.MatchKey))
                {
                    SchemaRecord payloadMatch = ack.Records.Find(r => string.Equals(r.MatchKey, definitionRecord.MatchKey, StringComparison.Ordinal));

                    if (payloadMatch != null)
                        return payloadMatch;
                }

                SchemaRecord positionMatch = ack.Records.Find(r => string.Equals(r.RecordId, recDef.RecordId, StringComparison.Ordinal));

                if (positionMatch != null)
                    return positionMatch;

                return (recDef.RecordId == transformDefinition.TopRecordDefinition?.RecordId) ? ack.TopRecord : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        // The reader's intrinsic schema, when a strategy exists for the transform's reader type.
        private SchemaSnapshot IntrinsicSnapshot(TransformDefinition transformDefinition)
        {
            IReaderSchemaStrategy strategy;

            if (!_strategies.TryGet((eInputReaderType)transformDefinition.TransformSubType, out strategy))
                return null;

            return strategy.IntrinsicSchema(transformDefinition);
        }
    }
}
