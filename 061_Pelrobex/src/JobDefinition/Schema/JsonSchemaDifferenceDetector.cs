using System;
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Stateless helper that compares a previously captured <see cref="SchemaSnapshot"/> with the schema
    /// detected by a live JSON reader and returns the additive/destructive <see cref="SchemaRevision"/>
    /// entries that describe how the new schema differs from the previous one.
    /// The result is a flat <see cref="SchemaDifferenceResult"/>.
    /// </summary>
    public static class JsonSchemaDifferenceDetector
    {
        /// <summary>
        /// Compares a JSON <see cref="SchemaSnapshot"/> against a live <see cref="IJsonSchemaReader"/>
        /// and produces a flat list of additive (safe) and destructive (breaking) revisions.
        /// </summary>
        /// <param name="previousSnapshot">The previously captured snapshot.</param>
        /// <param name="newReader">A live JSON reader whose <see cref="IJsonSchemaReader.DetectSchema"/>
        /// is the authoritative current schema.</param>
        /// <param name="currentHierarchyType">The current hierarchy type
        /// (<c>Line</c> for flat JSON, <c>Group</c> for nested JSON).</param>
        public static SchemaDifferenceResult StructuralDifferences(
            SchemaSnapshot previousSnapshot,
            IJsonSchemaReader newReader,
            eInputReaderHeirarchyType currentHierarchyType)
        {
            if (previousSnapshot == null) throw new ArgumentNullException(nameof(previousSnapshot));
            if (newReader == null) throw new ArgumentNullException(nameof(newReader));

            var previousType = previousSnapshot.HierarchyType;
            // Only Line and Group hierarchies can be compared; Natural is rejected before any work
            // is done.
            if (previousType == eInputReaderHeirarchyType.eInputReaderHeirarchyNatural)
                throw new ArgumentOutOfRangeException(nameof(previousSnapshot),
                    "Natural hierarchy (XML) is not supported by JsonSchemaDifferenceDetector.");

            var result = new SchemaDifferenceResult();

            // No committed records yet -> treat as fresh schema.
            if (previousSnapshot.RecordCount() == 0)
            {
                // With no previous records there is nothing to diff against, so the new reader is
                // never queried and only this single revision is returned.
                result.Constructive.Add(new SchemaRevision(SchemaRevisionType.NoTransformRecordDefinition));
                return result;
            }

            // Detection runs with no root path, so the reader resolves its samples from the
            // document's top level.
            var newSnapshot = newReader.DetectSchema();

            // Shape is taken from the snapshot's stored hierarchy on one side and from the
            // caller's argument on the other, not from the newly detected snapshot.
            var previousFlat = previousType == eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;
            var currentFlat = currentHierarchyType == eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;

            // Shape transitions (flat <-> nested) are reported as a structure change.
            if (previousFlat && !currentFlat)
            {
                result.Constructive.Add(new SchemaRevision(SchemaRevisionType.StructureChange));
                // Going from flat to nested, the previous top record fields are still diffed
                // against the new top record, so field-level changes are reported along with the
                // shape change.
                DiffTopRecordFields(previousSnapshot.TopRecord, newSnapshot.TopRecord, result.Constructive);

                var topId = previousSnapshot.TopRecord.RecordId;
                foreach (var rec in newSnapshot.Records)
                {
                    // Records without a parent are top-level and already covered by the field
                    // diff; each child is reported as new, with direct children of the top record
                    // attached to the previous top record's id.
                    if (string.IsNullOrEmpty(rec.ParentRecordId))
                        continue;
                    result.NewRecords.Add(new SchemaRevision(SchemaRevisionType.NewRecord)
                    {
                        RecordId = rec.RecordId,
                        ParentId = rec.ParentRecordId == newSnapshot.TopRecord?.RecordId ? topId : rec.ParentRecordId
                    });
                }
                return result;
            }

            if (!previousFlat && currentFlat)
            {
                // Going from nested to flat, the shape change is still filed as constructive while
                // each dropped child record is filed as destructive.
                result.Constructive.Add(new SchemaRevision(SchemaRevisionType.StructureChange));
                // Every child record from the old schema is now gone from the new schema.
                foreach (var rec in previousSnapshot.Records)
                {
                    if (string.IsNullOrEmpty(rec.ParentRecordId))
                        continue;
                    result.Destructive.Add(new SchemaRevision(SchemaRevisionType.DeleteRecord)
                    {
                        RecordId = rec.RecordId,
                        Message = $"Record '{rec.RecordId}' no longer present after switch to flat JSON dataset."
                    });
                }

                // Unlike the flat-to-nested branch, this one checks both top records for null
                // before touching them.
                if (newSnapshot.TopRecord != null && previousSnapshot.TopRecord != null)
                    DiffTopRecordFields(previousSnapshot.TopRecord, newSnapshot.TopRecord, result.Constructive);
                return result;
            }

            // Same shape: walk records.
            var newById = new Dictionary<string, SchemaRecord>(StringComparer.Ordinal);
            // Duplicate record ids in the new snapshot collapse to the last one seen.
            foreach (var r in newSnapshot.Records)
                newById[r.RecordId] = r;

            var handled = new HashSet<string>(StringComparer.Ordinal);
            foreach (var existing in previousSnapshot.Records)
            {
                // Records are matched by ordinal id; a matched pair is only field-diffed and an
                // unmatched previous record is a breaking deletion.
                if (newById.TryGetValue(existing.RecordId, out var incoming))
                {
                    handled.Add(existing.RecordId);
                    DiffRecordFields(existing, incoming, result.Constructive);
                }
                else
                {
                    result.Destructive.Add(new SchemaRevision(SchemaRevisionType.DeleteRecord)
                    {
                        RecordId = existing.RecordId,
                        Message = $"Record '{existing.RecordId}' not present in newly detected JSON schema."
                    });
                }
            }

            // Whatever was not matched above exists only in the new schema and keeps its own
            // parent id.
            foreach (var incoming in newSnapshot.Records)
            {
                if (handled.Contains(incoming.RecordId))
                    continue;
                result.NewRecords.Add(new SchemaRevision(SchemaRevisionType.NewRecord)
                {
                    RecordId = incoming.RecordId,
                    ParentId = incoming.ParentRecordId
                });
            }

            return result;
        }

        private static void DiffTopRecordFields(SchemaRecord oldTop, SchemaRecord newTop, List<SchemaRevision> output)
        {
            if (oldTop == null || newTop == null)
                return;
            DiffRecordFields(oldTop, newTop, output);
        }

        private static void DiffRecordFields(SchemaRecord existing, SchemaRecord incoming, List<SchemaRevision> output)
        {
            // Names are compared ordinally, so a field that changes only in case is reported as
            // one removal plus one addition.
            var seen = new HashSet<string>(StringComparer.Ordinal);

            foreach (var f in incoming.Fields)
            {
                seen.Add(f.Name);
                var existingField = existing.FieldByName(f.Name);
                if (existingField == null)
                {
                    output.Add(new SchemaRevision(SchemaRevisionType.NewField)
                    {
                        RecordId = existing.RecordId,
                        FieldName = f.Name
                    });
                }
                // Field name matched: check for data-type change.
                else if (!string.Equals(existingField.DataType, f.DataType, StringComparison.Ordinal))
                {
                    output.Add(new SchemaRevision(SchemaRevisionType.ChangeFldType)
                    {
                        RecordId = existing.RecordId,
                        FieldName = f.Name
                    });
                }
            }

            foreach (var f in existing.Fields)
            {
                if (!seen.Contains(f.Name))
                {
                    output.Add(new SchemaRevision(SchemaRevisionType.DeleteField)
                    {
                        RecordId = existing.RecordId,
                        FieldName = f.Name
                    });
                }
            }
        }
    }
}
