/*
 * Brings a TransformDefinition into line with a projected schema snapshot and then hands the
 * resulting record and field revisions to a RevisionPropagator so the data tables follow. Apply
 * first saves the resolved read root. It then either builds every record from the snapshot, or
 * sorts the accepted revisions by dependency rank and dispatches each one to a handler. The
 * handlers share a RevisionList that collects propagation entries, plus a map from projected
 * records to the ids created for them during the call, so a child created after its parent can
 * find the parent's new id. New records and fields are built through CreateReaderRecord and
 * CreateReaderField, which stamp source-specific attributes through the strategy and splice in the
 * parent transform's root fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Schema
{
    // Applies accepted schema revisions to a TransformDefinition so it matches a projected
    // snapshot, then propagates the changes to the data tables. Source-specific differences go
    // through the IReaderSchemaStrategy.
    //
    // A definition with no records, or a NoTransformRecordDefinition revision, takes the whole
    // projected snapshot as new records; otherwise each accepted revision is applied in turn.
    public class SchemaChangeApplier
    {
        /// <summary>
        /// Used only to build the RevisionPropagator at the end of Apply.
        /// </summary>
        private readonly TableAdapterFactory _tableAdapterFactory;
        /// <summary>
        /// Looked up by the definition's sub-type in ResolveStrategy; the strategy it yields may be
        /// null, and every caller uses it only through null-conditional calls.
        /// </summary>
        private readonly ReaderSchemaStrategies _strategies;

        public SchemaChangeApplier(TableAdapterFactory tableAdapterFactory, ReaderSchemaStrategies strategies = null)
        {
            _tableAdapterFactory = tableAdapterFactory;
            // Without a supplied registry, the default registry is built with null for all four
            // arguments.
            _strategies = strategies ?? ReaderSchemaStrategies.CreateDefault(null, null, null, null);
        }

        /// <summary>
        /// Mutates tfmDef in place and returns the number of revisions applied; a null accepted
        /// list counts as empty. Only the incremental path fills PropagatedRevisions and touches
        /// the data tables; the population path returns before that and sets only AppliedCount.
        /// </summary>
        public SchemaChangeApplyResult Apply(TransformDefinition tfmDef, SchemaSnapshot projected, IReadOnlyList<SchemaRevision> accepted)
        {
            if (tfmDef == null)
                throw new ArgumentNullException("tfmDef");
            if (projected == null)
                throw new ArgumentNullException("projected");

            var result = new SchemaChangeApplyResult();
            // Copying into a List turns a null argument into an empty list and gives Exists and
            // sorting a mutable source.
            var accepts = new List<SchemaRevision>(accepted ?? new List<SchemaRevision>());

            // Runs before both paths and before the empty-revisions return, so the read root is
            // saved even when nothing is accepted.
            PersistResolvedRoot(tfmDef, projected);

            // Initial population as a special case of the same logic: an empty definition takes all of it.
            if (tfmDef.TransformRecordCount() == 0 || accepts.Exists(r => r.Type == SchemaRevisionType.NoTransformRecordDefinition))
            {
                // Here AppliedCount counts created records, not revisions: a three-record snapshot
                // with one NoTransformRecordDefinition revision gives 3.
                result.AppliedCount = InitialisePopulation(tfmDef, projected);
                return result;
            }

            // With no accepted revisions, only the persisted root can have changed and nothing is
            // propagated.
            if (accepts.Count == 0)
                return result;

            IReaderSchemaStrategy strategy = ResolveStrategy(tfmDef);
            var propagated = new RevisionList();
            // Maps each projected record created in this call to the definition id it received, so
            // later NewRecord revisions whose projected parent was created here attach to that new
            // id.
            var createdIdByProjectedRecord = new Dictionary<SchemaRecord, string>();

            // A handler that throws ends Apply with the earlier changes already made to tfmDef and
            // with nothing propagated.
            foreach (SchemaRevision revision in OrderForApply(accepts))
            {
                switch (revision.Type)
                {
                    case SchemaRevisionType.StructureChange:
                        // Produces no propagation entry; it only relabels the on-change attribute
                        // on the top record.
                        ApplyStructureChange(tfmDef, projected);
                        result.AppliedCount++;
                        break;

                    case SchemaRevisionType.NewRecord:
                        ApplyNewRecord(tfmDef, projected, revision, strategy, propagated, createdIdByProjectedRecord);
                        result.AppliedCount++;
                        break;

                    case SchemaRevisionType.DeleteRecord:
                        ApplyDeleteRecord(tfmDef, revision, propagated);
                        result.AppliedCount++;
                        break;

                    case SchemaRevisionType.NewField:
                        ApplyNewField(tfmDef, projected, revision, strategy, propagated);
                        result.AppliedCount++;
                        break;

                    case SchemaRevisionType.DeleteField:
                        ApplyDeleteField(tfmDef, revision, propagated);
                        result.AppliedCount++;
                        break;

                    case SchemaRevisionType.ChangeFldType:
                        ApplyChangeFieldType(tfmDef, projected, revision, propagated);
                        result.AppliedCount++;
                        break;

                    // NoTransformRecordDefinition never reaches this point because it triggers
                    // population above, so only types without a handler throw here.
                    default:
                        throw new JobDefinitionException(string.Format("Schema revision type '{0}' cannot be applied.", revision.Type));
                }
            }

            // Nothing is propagated when every handler was a no-op, for example a delete of a
            // record or field that is already absent.
            if (propagated.Count > 0)
                new RevisionPropagator(_tableAdapterFactory, tfmDef).PropagateRevision(propagated, false, null);

            result.PropagatedRevisions = propagated;
            return result;
        }

        /// <summary>
        /// Creates one definition record per projected record, in snapshot order, and maps each
        /// snapshot RecordId to its generated id so a child's ParentRecordId resolves to the parent
        /// created just before it. For example, if Order is created as X, then a Line record whose
        /// parent is Order is created under X. A parent id that has not been mapped yet becomes an
        /// empty parent, making a root record, and a repeated RecordId remaps the key to the newest
        /// record.
        /// </summary>
        private int InitialisePopulation(TransformDefinition tfmDef, SchemaSnapshot projected)
        {
            IReaderSchemaStrategy strategy = ResolveStrategy(tfmDef);
            var definitionIdByRecord = new Dictionary<string, string>(StringComparer.Ordinal);
            int created = 0;

            foreach (SchemaRecord snapRec in projected.Records)
            {
                string parentId = string.Empty;
                if (!string.IsNullOrEmpty(snapRec.ParentRecordId))
                {
                    // On a miss, TryGetValue leaves parentId null, which is why the next line
                    // resets it.
                    definitionIdByRecord.TryGetValue(snapRec.ParentRecordId, out parentId);
                    parentId = parentId ?? string.Empty;
                }

                TransformRecordDefinition recDef = CreateReaderRecord(tfmDef, projected, snapRec, parentId, strategy);
                // A null snapshot RecordId is keyed as the empty string.
                definitionIdByRecord[snapRec.RecordId ?? string.Empty] = recDef.RecordId;
                created++;
            }

            return created;
        }

        /// <summary>
        /// Sets the on-change attribute on the top definition field that FieldById returns for
        /// OnChangeFieldPosition. It does nothing when the snapshot top record or its
        /// OnChangeFieldValue is missing, or when no field is found.
        /// </summary>
        private static void ApplyStructureChange(TransformDefinition tfmDef, SchemaSnapshot projected)
        {
            SchemaRecord rootSnap = projected.TopRecord;
            if (rootSnap == null || string.IsNullOrEmpty(rootSnap.OnChangeFieldValue))
                return;

            TransformRecordField onChangeFld = tfmDef.TopRecordDefinition.FieldById(projected.OnChangeFieldPosition);
            if (onChangeFld != null)
                onChangeFld.SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, rootSnap.OnChangeFieldValue);
        }

        private void ApplyNewRecord(TransformDefinition tfmDef, SchemaSnapshot projected, SchemaRevision revision, IReaderSchemaStrategy strategy, RevisionList toPropagate, Dictionary<SchemaRecord, string> createdIdByProjectedRecord)
        {
            // ResolveProjectedRecord falls back to the top record, which is why the next check
            // rejects a result matched by neither key nor id.
            SchemaRecord snapRec = ResolveProjectedRecord(projected, revision.MatchKey, revision.RecordId);
            // A new record needs a real match by key or id, not the top-record fallback.
            if (snapRec != null && !(revision.MatchKey != null && string.Equals(snapRec.MatchKey, revision.MatchKey, StringComparison.Ordinal)) && !string.Equals(snapRec.RecordId, revision.RecordId, StringComparison.Ordinal))
                snapRec = null;
            if (snapRec == null)
                throw new JobDefinitionException(string.Format("Record '{0}' (match key '{1}') is not present in the detected schema.", revision.RecordId, revision.MatchKey));

            // A parent created earlier in this apply resolves to the id it was just created with;
            // otherwise the revision's stored parent id is used.
            string parentId = revision.ParentId ?? string.Empty;
            SchemaRecord snapParent = ResolveProjectedParent(projected, snapRec);
            string generatedParentId;
            if (snapParent != null && createdIdByProjectedRecord.TryGetValue(snapParent, out generatedParentId))
                parentId = generatedParentId;

            // OrderBy is stable, so NewRecord revisions keep their accepted order among
            // themselves; a child listed before a parent that is created in the same call fails
            // here.
            if (parentId.Length > 0 && !tfmDef.HasRecord(parentId))
                throw new JobDefinitionException(string.Format("Record '{0}' cannot be added: its parent record '{1}' does not exist. Accept the parent record first.", revision.RecordId, parentId));

            TransformRecordDefinition recDef = CreateReaderRecord(tfmDef, projected, snapRec, parentId, strategy);
            // Records the new id so this record's own children, applied later in the loop, can
            // resolve it.
            createdIdByProjectedRecord[snapRec] = recDef.RecordId;

            // The propagation entry carries the definition's generated id, parent and hash, not
            // the snapshot's values.
            toPropagate.Add(new RecordRevision(RevisionType.NewRecord)
            {
                RecordId = recDef.RecordId,
                ParentId = recDef.ParentRecordId,
                RecordHash = recDef.HashCode
            });
        }

        // The nearest record before this one in the projected order whose RecordId is this
        // record's ParentRecordId.
        private static SchemaRecord ResolveProjectedParent(SchemaSnapshot projected, SchemaRecord record)
        {
            string parentKey = record.ParentRecordId ?? string.Empty;
            if (parentKey.Length == 0)
                return null;

            SchemaRecord match = null;
            foreach (SchemaRecord rec in projected.Records)
            {
                // Stopping at the record itself limits the search to earlier records; when ids
                // repeat, the last match before it wins.
                if (object.ReferenceEquals(rec, record))
                    break;
                if (string.Equals(rec.RecordId, parentKey, StringComparison.Ordinal))
                    match = rec;
            }
            return match;
        }

        private static void ApplyDeleteRecord(TransformDefinition tfmDef, SchemaRevision revision, RevisionList toPropagate)
        {
            // A record that is already absent, for example one removed earlier in this call, is
            // skipped without error and without propagation.
            if (!tfmDef.HasRecord(revision.RecordId))
                return;

            tfmDef.DeleteRecord(revision.RecordId, true);
            toPropagate.Add(new RecordRevision(RevisionType.DeleteRecord) { RecordId = revision.RecordId });
        }

        private void ApplyNewField(TransformDefinition tfmDef, SchemaSnapshot projected, SchemaRevision revision, IReaderSchemaStrategy strategy, RevisionList toPropagate)
        {
            TransformRecordDefinition recDef = ResolveDefinitionRecord(tfmDef, revision);
            // The definition record must exist (otherwise ResolveDefinitionRecord throws); the
            // snapshot side is then found by match key, then by the definition id, then by the top
            // record.
            SchemaRecord snapRec = ResolveProjectedRecord(projected, revision.MatchKey, recDef.RecordId);
            SchemaField snapFld = snapRec?.FieldByName(revision.FieldName);
            // A missing snapshot field throws instead of being skipped, unlike a missing field on
            // delete.
            if (snapFld == null)
                throw new JobDefinitionException(string.Format("Field '{0}' on record '{1}' is not present in the detected schema.", revision.FieldName, revision.RecordId));

            TransformRecordField fldDef = CreateReaderField(recDef, snapFld, snapRec, strategy);
            toPropagate.Add(new RecordRevision(fldDef.Name, string.Empty, RevisionType.NewField)
            {
                RecordId = recDef.RecordId,
                FieldHash = fldDef.HashCode,
                FieldType = fldDef.Type
            });
        }

        private static void ApplyDeleteField(TransformDefinition tfmDef, SchemaRevision revision, RevisionList toPropagate)
        {
            // A field name absent from the definition makes the delete a no-op.
            TransformRecordDefinition recDef = ResolveDefinitionRecord(tfmDef, revision);
            TransformRecordField fldDef = recDef.FieldByName(revision.FieldName);
            if (fldDef == null)
                return;

            // Fields inherited from a parent transform are never deleted.
            TransformRecordDefinition parentRootRec = tfmDef.ParentTransform?.TopRecordDefinition;
            if (parentRootRec != null && parentRootRec.FieldByHash(fldDef.HashCode) != null)
                return;

            // Capture the hash before the delete.
            string fieldHash = fldDef.HashCode;
            recDef.DeleteFieldByHashCode(fieldHash);
            toPropagate.Add(new RecordRevision(revision.FieldName, string.Empty, RevisionType.DeleteField)
            {
                RecordId = recDef.RecordId,
                FieldHash = fieldHash
            });
        }

        private static void ApplyChangeFieldType(TransformDefinition tfmDef, SchemaSnapshot projected, SchemaRevision revision, RevisionList toPropagate)
        {
            // The field must exist both in the definition and in the snapshot; unlike delete,
            // either one missing throws.
            TransformRecordDefinition recDef = ResolveDefinitionRecord(tfmDef, revision);
            TransformRecordField fldDef = recDef.FieldByName(revision.FieldName);
            SchemaRecord snapRec = ResolveProjectedRecord(projected, revision.MatchKey, recDef.RecordId);
            SchemaField snapFld = snapRec?.FieldByName(revision.FieldName);
            if (fldDef == null || snapFld == null)
                throw new JobDefinitionException(string.Format("Field '{0}' on record '{1}' cannot be re-typed: it is missing from the definition or the detected schema.", revision.FieldName, revision.RecordId));

            // The new type comes from the snapshot's type string, so an unrecognised string turns
            // the field into eString.
            fldDef.Type = SchemaDataTypes.ToFieldType(snapFld.DataType);
            toPropagate.Add(new RecordRevision(fldDef.Name, string.Empty, RevisionType.ChangeFldType)
            {
                RecordId = recDef.RecordId,
                FieldHash = fldDef.HashCode,
                FieldType = fldDef.Type
            });
        }

        private IReaderSchemaStrategy ResolveStrategy(TransformDefinition tfmDef)
        {
            // The result of TryGet is not checked; callers rely on null-conditional use of the
            // returned strategy.
            _strategies.TryGet((eInputReaderType)tfmDef.TransformSubType, out IReaderSchemaStrategy strategy);
            return strategy;
        }

        // When no XML read path is configured, stores the root the strategy resolves from the
        // detected top record.
        private void PersistResolvedRoot(TransformDefinition tfmDef, SchemaSnapshot projected)
        {
            // An already configured read path is never overwritten.
            if (!string.IsNullOrEmpty(tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT)))
                return;

            string resolved = ResolveStrategy(tfmDef)?.ResolvedRootOption(projected.TopRecord);
            if (!string.IsNullOrEmpty(resolved))
                tfmDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT, resolved, false);
        }

        private TransformRecordDefinition CreateReaderRecord(TransformDefinition tfmDef, SchemaSnapshot projected, SchemaRecord snapshotRecord, string parentRecordId, IReaderSchemaStrategy strategy)
        {
            // The id starts from the snapshot RecordId, or "Record" when that is empty, and the
            // definition makes it unique.
            string recordId = tfmDef.GenerateUniqueRecordId(string.IsNullOrEmpty(snapshotRecord.RecordId) ? "Record" : snapshotRecord.RecordId);
            TransformRecordDefinition recDef = tfmDef.CreateTransformRecord(recordId, parentRecordId ?? string.Empty);
            // Source-specific record attributes come from the strategy.
            strategy?.StampRecordAttributes(recDef, snapshotRecord);

            // Fields are created in snapshot order through the same helper that ApplyNewField
            // uses.
            foreach (SchemaField snapFld in snapshotRecord.Fields)
                CreateReaderField(recDef, snapFld, snapshotRecord, strategy);

            // The prefix is recomputed from the snapshot top record for every record created.
            SpliceParentFields(tfmDef, recDef, ResolveParentFieldPrefix(tfmDef, projected));
            return recDef;
        }

        // Every record receives the parent transform's root fields it does not already hold,
        // matched by hash, with the import name prefixed and the import flag set.
        private static void SpliceParentFields(TransformDefinition tfmDef, TransformRecordDefinition recDef, string fieldPrefix)
        {
            TransformRecordDefinition parentRootRec = tfmDef.ParentTransform?.TopRecordDefinition;
            if (parentRootRec == null)
                return;

            foreach (TransformRecordField parentFld in parentRootRec)
            {
                // Matching by hash keeps a parent field from being spliced twice into the same
                // record.
                if (recDef.FieldByHash(parentFld.HashCode) != null)
                    continue;

                // With parent transform id P and a parent field Total that also appears on the
                // detected top record, importName is P_Total; without any clash it is just Total.
                string importName = fieldPrefix + parentFld.Name;
                TransformRecordField splicedFld = recDef.CreateField(recDef.GenerateUniqueFieldName(importName), parentFld.HashCode);
                splicedFld.Type = parentFld.Type;
                // The import name is stored as composed, while the field's own name may have been
                // altered by GenerateUniqueFieldName.
                splicedFld.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, importName);
                splicedFld.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true);
            }
        }

        // The parent transform id followed by "_" when the detected top record already holds a
        // field named like one of the parent's root fields, else empty.
        private static string ResolveParentFieldPrefix(TransformDefinition tfmDef, SchemaSnapshot projected)
        {
            TransformRecordDefinition parentRootRec = tfmDef.ParentTransform?.TopRecordDefinition;
            SchemaRecord top = projected.TopRecord;
            if (parentRootRec == null || top == null)
                return string.Empty;

            foreach (TransformRecordField parentFld in parentRootRec)
            {
                // A single name clash is enough to prefix every spliced field.
                if (top.HasField(parentFld.Name))
                    return tfmDef.ParentTransform.TransformId + "_";
            }
            return string.Empty;
        }

        /// <summary>
        /// Gives the field a name unique within the record and a type mapped from the snapshot's
        /// type string, and always marks it as imported.
        /// </summary>
        internal static TransformRecordField CreateReaderField(TransformRecordDefinition recDef, SchemaField snapshotField, SchemaRecord snapshotRecord, IReaderSchemaStrategy strategy)
        {
            TransformRecordField fldDef = recDef.CreateField(recDef.GenerateUniqueFieldName(snapshotField.Name));
            fldDef.Type = SchemaDataTypes.ToFieldType(snapshotField.DataType);
            // Every created field carries the import flag; source-specific attributes are stamped
            // on top by the strategy.
            fldDef.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true);
            strategy?.StampFieldAttributes(fldDef, snapshotField, snapshotRecord);
            return fldDef;
        }

        private static TransformRecordDefinition ResolveDefinitionRecord(TransformDefinition tfmDef, SchemaRevision revision)
        {
            // Throws on a null, empty or unknown id rather than returning null, so the field
            // handlers can dereference the result directly.
            if (string.IsNullOrEmpty(revision.RecordId) || !tfmDef.HasRecord(revision.RecordId))
                throw new JobDefinitionException(string.Format("Record '{0}' does not exist on the transform definition.", revision.RecordId));

            return tfmDef[revision.RecordId];
        }

        /// <summary>
        /// Lookup order is the first record with an ordinal match on the key, then the first record
        /// with the definition's id, then the snapshot top record. For example, if key a/b and id
        /// Line both miss, the top record is returned.
        /// </summary>
        private static SchemaRecord ResolveProjectedRecord(SchemaSnapshot projected, string matchKey, string definitionRecordId)
        {
            if (matchKey != null)
            {
                SchemaRecord byKey = projected.Records.Find(r => string.Equals(r.MatchKey, matchKey, StringComparison.Ordinal));
                if (byKey != null)
                    return byKey;
            }

            SchemaRecord byId = projected.Records.Find(r => string.Equals(r.RecordId, definitionRecordId, StringComparison.Ordinal));
            return byId ?? projected.TopRecord;
        }

        private static IEnumerable<SchemaRevision> OrderForApply(List<SchemaRevision> revisions)
        {
            // The sort is stable and is materialised into a list before the loop starts.
            return revisions.OrderBy(r => ApplyRank(r.Type)).ToList();
        }

        // Mutations run in dependency order: structure first, then new records (a child may need
        // an already-accepted parent), then field adds, re-types, field deletes, and record
        // deletes last.
        private static int ApplyRank(SchemaRevisionType type)
        {
            switch (type)
            {
                case SchemaRevisionType.StructureChange: return 0;
                case SchemaRevisionType.NewRecord: return 1;
                case SchemaRevisionType.NewField: return 2;
                case SchemaRevisionType.ChangeFldType: return 3;
                case SchemaRevisionType.DeleteField: return 4;
                case SchemaRevisionType.DeleteRecord: return 5;
                // Unlisted types rank last, so they reach Apply's throwing default only after
                // every known revision has been applied.
                default: return 6;
            }
        }
    }
}
