using System;
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Schema
{
    // Compares a previously stored schema snapshot against a freshly detected one and produces the
    // structural revisions needed to bring the stored definition in line with the detected shape.
    // Same algorithm for every source type, told apart only by the snapshot's hierarchy type.
    public static class SchemaDifferenceDetector
    {
        // Records in a snapshot are stored in parent-before-child order.
        public static SchemaDifferenceResult StructuralDifferences(SchemaSnapshot previousSnapshot, SchemaSnapshot currentSnapshot)
        {
            if (previousSnapshot == null)
                throw new ArgumentNullException("previousSnapshot");
            if (currentSnapshot == null)
                throw new ArgumentNullException("currentSnapshot");

            var results = new SchemaDifferenceResult();

            // No stored schema means there is no transform to revise. Flag it so the caller initialises
            // the definition rather than expecting an incremental diff.
            if (previousSnapshot.RecordCount() == 0)
            {
                // This single revision makes the applier populate the whole definition, ignoring
                // any other difference.
                results.Revisions.Add(new SchemaRevision(SchemaRevisionType.NoTransformRecordDefinition));
                return results;
            }

            bool prevFlat = previousSnapshot.HierarchyType == eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;
            bool currFlat = currentSnapshot.HierarchyType == eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;

            if (prevFlat && !currFlat)
            {
                // Flat dataset gained detail rows - re-label the root onChange field, then offer
                // each new child group for import.
                results.Revisions.Add(new SchemaRevision(SchemaRevisionType.StructureChange));
                DiffFields(previousSnapshot.TopRecord, currentSnapshot.TopRecord, results);

                string parentId = previousSnapshot.TopRecord.RecordId;
                // Starts at 1 because index 0 is the top record, already diffed above.
                for (int i = 1; i < currentSnapshot.Records.Count; i++)
                {
                    SchemaRecord cur = currentSnapshot.Records[i];
                    results.Revisions.Add(new SchemaRevision(SchemaRevisionType.NewRecord)
                    {
                        RecordId = cur.RecordId,
                        ParentId = string.IsNullOrEmpty(cur.ParentRecordId) || cur.ParentRecordId == currentSnapshot.TopRecord.RecordId ? parentId : cur.ParentRecordId,
                        MatchKey = cur.MatchKey
                    });
                }
                return results;
            }

            if (!prevFlat && currFlat)
            {
                // Detail rows disappeared - a structure change, and each stored child record is
                // offered for deletion.
                results.Revisions.Add(new SchemaRevision(SchemaRevisionType.StructureChange));
                foreach (SchemaRecord prevRec in previousSnapshot.Records)
                {
                    // Only records with no parent are skipped, so every stored child record is
                    // offered for deletion.
                    if (string.IsNullOrEmpty(prevRec.ParentRecordId))
                        continue; // root - carried by the structure change

                    results.Revisions.Add(new SchemaRevision(SchemaRevisionType.DeleteRecord)
                    {
                        RecordId = prevRec.RecordId,
                        MatchKey = prevRec.MatchKey,
                        Message = "Record '" + prevRec.RecordId + "' no longer present after switch to flat dataset."
                    });
                }
                DiffFields(previousSnapshot.TopRecord, currentSnapshot.TopRecord, results);
                return results;
            }

            if (prevFlat)
            {
                // Fields can still be added/removed on a flat dataset.
                DiffFields(previousSnapshot.TopRecord, currentSnapshot.TopRecord, results);
                return results;
            }

            // Hierarchical in both. The top record can still gain/lose fields.
            DiffFields(previousSnapshot.TopRecord, currentSnapshot.TopRecord, results);

            var currentByMatchKey = new Dictionary<string, SchemaRecord>(StringComparer.Ordinal);
            for (int i = 1; i < currentSnapshot.Records.Count; i++) // skip top record - always index 0
            {
                SchemaRecord rec = currentSnapshot.Records[i];
                // On duplicate match keys only the first record is matched; records without a key
                // never match and are offered as new.
                if (rec.MatchKey != null && !currentByMatchKey.ContainsKey(rec.MatchKey))
                    currentByMatchKey.Add(rec.MatchKey, rec);
            }

            var previousRecordIdByMatchKey = new Dictionary<string, string>(StringComparer.Ordinal);
            var matchedCurrentKeys = new HashSet<string>(StringComparer.Ordinal);

            for (int i = 1; i < previousSnapshot.Records.Count; i++) // skip top record
            {
                SchemaRecord prevRec = previousSnapshot.Records[i];
                if (prevRec.MatchKey != null)
                    previousRecordIdByMatchKey[prevRec.MatchKey] = prevRec.RecordId;

                SchemaRecord curRec;
                // A stored record with no match key can never match, so it is always offered for
                // deletion.
                if (prevRec.MatchKey != null && currentByMatchKey.TryGetValue(prevRec.MatchKey, out curRec))
                {
                    matchedCurrentKeys.Add(prevRec.MatchKey);
                    DiffFields(prevRec, curRec, results);
                }
                else
                {
                    // Group absent from the new dataset - offered for deletion.
                    results.Revisions.Add(new SchemaRevision(SchemaRevisionType.DeleteRecord)
                    {
                        RecordId = prevRec.RecordId,
                        MatchKey = prevRec.MatchKey,
                        Message = "Record '" + prevRec.RecordId + "' (match key '" + prevRec.MatchKey + "') not detected in new dataset."
                    });
                }
            }

            // Anything observed now that wasn't observed before is a new record.
            for (int i = 1; i < currentSnapshot.Records.Count; i++) // skip top record
            {
                SchemaRecord curRec = currentSnapshot.Records[i];
                // Unmatched current records, including those sharing a key already matched by an
                // earlier one, become new-record revisions.
                if (curRec.MatchKey != null && matchedCurrentKeys.Contains(curRec.MatchKey)
                    && object.ReferenceEquals(currentByMatchKey[curRec.MatchKey], curRec))
                    continue;

                results.Revisions.Add(new SchemaRevision(SchemaRevisionType.NewRecord)
                {
                    RecordId = curRec.RecordId,
                    ParentId = ResolveParentId(curRec, previousSnapshot, currentSnapshot, previousRecordIdByMatchKey),
                    MatchKey = curRec.MatchKey
                });
            }

            return results;
        }

        // Resolves a new record's parent to its stored definition id. The snapshot parent is the
        // nearest preceding record whose RecordId is the ParentRecordId; the current top record
        // maps to the stored top record, other parents through their MatchKey. Unresolved parents
        // keep the snapshot's ParentRecordId.
        private static string ResolveParentId(SchemaRecord currentRec, SchemaSnapshot previousSnapshot, SchemaSnapshot currentSnapshot,
            Dictionary<string, string> previousRecordIdByMatchKey)
        {
            string parentKey = currentRec.ParentRecordId ?? string.Empty;
            if (parentKey.Length == 0)
                return parentKey;

            SchemaRecord snapParent = null;
            foreach (SchemaRecord rec in currentSnapshot.Records)
            {
                if (object.ReferenceEquals(rec, currentRec))
                    break;
                if (string.Equals(rec.RecordId, parentKey, StringComparison.Ordinal))
                    snapParent = rec;
            }

            if (snapParent == null)
                return parentKey;
            // The current top record's id may differ from the stored one, so the stored top id is
            // used.
            if (object.ReferenceEquals(snapParent, currentSnapshot.TopRecord))
                return previousSnapshot.TopRecord.RecordId;

            string storedParentId;
            // Falling back to the raw snapshot id lets the applier match a parent created in the
            // same apply.
            return snapParent.MatchKey != null && previousRecordIdByMatchKey.TryGetValue(snapParent.MatchKey, out storedParentId)
                ? storedParentId
                : parentKey;
        }

        private static void DiffFields(SchemaRecord existing, SchemaRecord incoming, SchemaDifferenceResult result)
        {
            // A missing side yields no field revisions at all.
            if (existing == null || incoming == null)
                return;

            var incomingNames = new HashSet<string>(StringComparer.Ordinal);

            foreach (SchemaField incFld in incoming.Fields)
            {
                incomingNames.Add(incFld.Name);
                SchemaField existFld = existing.FieldByName(incFld.Name);

                if (existFld == null)
                {
                    result.Revisions.Add(new SchemaRevision(SchemaRevisionType.NewField)
                    {
                        RecordId = existing.RecordId,
                        MatchKey = existing.MatchKey,
                        FieldName = incFld.Name
                    });
                    continue;
                }

                // Type mismatch on a field that exists - proposed only when the type inference
                // allows the change.
                if (incFld.DataType != null && !string.Equals(existFld.DataType, incFld.DataType, StringComparison.Ordinal)
                    && SchemaTypeInference.CanProposeTypeChange(existFld.DataType, incFld.DataType))
                {
                    result.Revisions.Add(new SchemaRevision(SchemaRevisionType.ChangeFldType)
                    {
                        RecordId = existing.RecordId,
                        MatchKey = existing.MatchKey,
                        FieldName = incFld.Name
                    });
                }
            }

            // Stored fields missing from the new dataset - candidates for deletion.
            foreach (SchemaField existFld in existing.Fields)
            {
                if (incomingNames.Contains(existFld.Name))
                    continue;

                // Matching is by exact, case-sensitive name, so a field that only changed case
                // shows as one add and one delete.
                result.Revisions.Add(new SchemaRevision(SchemaRevisionType.DeleteField)
                    {
                        RecordId = existing.RecordId,
                        MatchKey = existing.MatchKey,
                        FieldName = existFld.Name
                    });
            }
        }
    }
}
