using System;
using System.Collections.Generic;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Schema;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Static logic that detects structural differences between a previous CSV
    /// snapshot and a newly re-read CSV schema reader tree.
    /// </summary>
    public static class CsvSchemaDifferenceDetector
    {
        /// <summary>
        /// Detects structural differences between a previous snapshot and a new CSV schema reader tree.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Same-hierarchy cases delegate per record to the reader's own
        /// <see cref="ICsvSchemaReader.RecordDifferenceList"/>.
        /// </para>
        /// <para>
        /// Cross-hierarchy cases synthesise record-level diffs:
        ///  - flat &rarr; hierarchy: structure change + one constructive
        ///    <c>NewRecord</c> per addie after the first.
        ///  - hierarchy &rarr; flat: structure change + one destructive
        ///    <c>DeleteRecord</c> per non-top record in the previous snapshot.
        /// </para>
        /// </remarks>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <paramref name="previousSnapshot"/> or
        /// <paramref name="newReader"/> is null.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when <see cref="SchemaSnapshot.HierarchyType"/> is
        /// <see cref="eInputReaderHeirarchyType.Naturual"/>.
        /// </exception>
        public static SchemaDifferenceResult StructuralDifferences(
            SchemaSnapshot previousSnapshot,
            ICsvSchemaReader newReader,
            eInputReaderHeirarchyType currentHierarchyType)
        {
            // Both arguments are required. Natural (XML) hierarchy in the previous snapshot is
            // rejected below.
            if (previousSnapshot == null)
            {
                throw new ArgumentNullException(nameof(previousSnapshot));
            }
            if (newReader == null)
            {
                throw new ArgumentNullException(nameof(newReader));
            }

            eInputReaderHeirarchyType previousHierarchy = previousSnapshot.HierarchyType;
            if (previousHierarchy == eInputReaderHeirarchyType.eInputReaderHeirarchyNatural)
            {
                throw new ArgumentOutOfRangeException(nameof(previousSnapshot),
                    "Natural hierarchy (XML) is not supported by CsvSchemaDifferenceDetector.");
            }

            SchemaDifferenceResult result = new SchemaDifferenceResult();

            // A snapshot with no records yields a single NoTransformRecordDefinition revision, and
            // no comparison is made.
            if (previousSnapshot.RecordCount() <= 0)
            {
                result.Constructive.Add(new SchemaRevision(SchemaRevisionType.NoTransformRecordDefinition));
                return result;
            }

            // --- Branch C: flat -> hierarchy (cross-hierarchy, purely constructive) --
            if (previousHierarchy == eInputReaderHeirarchyType.eInputReaderHeirarchyFlat &&
                currentHierarchyType != eInputReaderHeirarchyType.eInputReaderHeirarchyFlat)
            {
                result.Constructive.Add(new SchemaRevision(SchemaRevisionType.StructureChange));

                // The first on-change value goes to the existing top record. Each later value
                // becomes a new record under the top. For example, values A, B and C set top to A
                // and add B and C as new records.
                List<string> addieValues = new List<string>(newReader.OnChangeFieldValues());
                if (addieValues.Count == 0)
                {
                    // No addies detected - leave result as pure Structure so the
                    // caller can at least re-snapshot.
                    return result;
                }

                SchemaRecord top = previousSnapshot.TopRecord;
                string topRecordId = top.RecordId;
              
                // Populate the existing top record's OnChange so the rebuilt
                // hierarchical reader can match it. Recorded on the snapshot
                // record (so the caller can persist) rather than as a revision.
                top.OnChangeFieldValue = addieValues[0];

                for (int i = 1; i < addieValues.Count; i++)
                {
                    string addieValue = addieValues[i];
                    result.NewRecords.Add(new SchemaRevision(SchemaRevisionType.NewRecord)
                    {
                        RecordId = addieValue,
                        ParentId = topRecordId
                    });
                }

                return result;
            }

            // --- Branch B: hierarchy -> flat (cross-hierarchy, purely destructive) --
            if (previousHierarchy != eInputReaderHeirarchyType.eInputReaderHeirarchyFlat &&
                currentHierarchyType == eInputReaderHeirarchyType.eInputReaderHeirarchyFlat)
            {
                result.Constructive.Add(new SchemaRevision(SchemaRevisionType.StructureChange));

                // Records with an empty parent id are top records and are kept. Every other record
                // becomes a destructive delete.
                foreach (SchemaRecord snapshotRecord in previousSnapshot.Records)
                {

                    // Only non-top records correspond to addie'd structure in the
                    // old hierarchy. The top record survives.
                    if (string.IsNullOrEmpty(snapshotRecord.ParentRecordId))
                    {
                        continue;
                    }

                    result.Destructive.Add(new SchemaRevision(SchemaRevisionType.DeleteRecord)
                    {
                        RecordId = snapshotRecord.RecordId,
                        Message = "Record '" + snapshotRecord.RecordId +
                                  "' no longer present after switch to flat dataset."
                    });
                }

                return result;
            }

            // --- Flat -> Flat: single synthetic generated tfmRow ------------------
            if (previousHierarchy == eInputReaderHeirarchyType.eInputReaderHeirarchyFlat)
            {
                // The flat reader fabricates a single record; compare it field by
                // field against the previous snapshot's top.
                SchemaRecord generatedRow = newReader.GenerateFlatRecord(previousSnapshot.TopRecord.RecordId);
                newReader.RecordDifferenceList(previousSnapshot.TopRecord, generatedRow, result.Constructive);
                return result;
            }

            // --- Hierarchy -> Hierarchy: record-set diff ------------------------
            List<string> newChangeFieldValues = new List<string>(newReader.OnChangeFieldValues());

            foreach (SchemaRecord snapshotRecord in previousSnapshot.Records)
            {
                // Sorted by ordinal so the reader compares fields in order.
                snapshotRecord.SortByOrdinal();

                string recordId = snapshotRecord.RecordId;
                string previousOnChange = snapshotRecord.OnChangeFieldValue;

                // Remove consumes one matching value, so duplicate on-change values match only one
                // snapshot record each. A record with no match is reported as deleted.
                if (!newChangeFieldValues.Remove(previousOnChange))
                {
                    result.Destructive.Add(new SchemaRevision(SchemaRevisionType.DeleteRecord)
                    {
                        RecordId = recordId,
                        Message = "Record '" + recordId + "' on-change value '" + previousOnChange +
                                  "' not detected in new dataset."
                    });
                    continue;
                }

                // Reconstruct the new record against the same OnChange value and
                // let the reader compare semantic attributes.
                SchemaRecord newRecord = newReader.GenerateRecord(previousOnChange, recordId + "_new");
                newReader.RecordDifferenceList(snapshotRecord, newRecord, result.Constructive);
            }

            // Values not matched by any snapshot record are new records, all placed under the
            // previous top record.
            foreach (string remainingValue in newChangeFieldValues)
            {
                result.NewRecords.Add(new SchemaRevision(SchemaRevisionType.NewRecord)
                {
                    RecordId = remainingValue,
                    ParentId = previousSnapshot.TopRecord.RecordId
                });
            }

            return result;
        }
    }
}
