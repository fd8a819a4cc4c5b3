using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.Integration.Controllers;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Schema;

namespace Pelrobex.InternalServices.Integration.Readers
{
    /// <summary>
    /// Schema detection for a transform's reader. Acts on the currently loaded Job Definition.
    /// Apply changes the transform definition inside a guarded run and then auto-saves the
    /// definition.
    /// </summary>
    [Route("integration-api/readerschema")]
    public class ReaderSchemaController : LoadedDefinitionControllerBase
    {
        private const string TOKEN_REQUIRED_MESSAGE = "DefinitionToken is required.";
        private const string STALE_TOKEN_MESSAGE = "The transform definition changed since this schema was detected. Re-detect and retry.";

        private readonly ISchemaReaderFactory _schemaReaderFactory;
        private readonly SchemaChangeApplier _schemaChangeApplier;
        private readonly FieldMapService _fieldMapService;

        public ReaderSchemaController(
            ILoadedJobDefinitionManager loadedJobDefinitionManager,
            IJobDefinitionLoader jobDefinitionLoader,
            ISchemaReaderFactory schemaReaderFactory,
            SchemaChangeApplier schemaChangeApplier,
            FieldMapService fieldMapService)
            : base(loadedJobDefinitionManager, jobDefinitionLoader)
        {
            _schemaReaderFactory = schemaReaderFactory;
            _schemaChangeApplier = schemaChangeApplier;
            _fieldMapService = fieldMapService;
        }

        /// <summary>
        /// Detects the reader's current schema shape and diffs it against the transform definition:
        /// the prompt set as revisions, the remaining differences as acknowledged revisions. Read-only.
        /// </summary>
        [HttpGet("detect")]
        public async Task<ReaderSchemaDto> Detect(string transformHash)
        {
            var tfmDef = ResolveTransform(transformHash, out _);
            return await Task.FromResult(BuildSchemaDto(tfmDef));
        }

        /// <summary>
        /// Applies the accepted changes. If the accepted changes include destructive ones and Force
        /// is not set, the response stops there with Applied=false and the messages in
        /// PendingDestructiveMessages, so the UI can confirm. The user's accept/abandon decisions
        /// return as AcceptedFingerprints (applied) and AcknowledgedFingerprints (abandoned,
        /// remembered in the acknowledgement store).
        /// </summary>
        [HttpPost("apply")]
        public async Task<ApplyReaderSchemaResponse> Apply([FromBody] ApplyReaderSchemaRequest request)
        {
            var tfmDef = ResolveTransform(request.TransformHash, out var jobDef);
            // The token is checked before any detection or diff. A stale request therefore fails
            // before the source is read or the cache is touched.
            CheckDefinitionToken(tfmDef, request.DefinitionToken);

            // The cached detection is reused when its stamp still matches (refetch: false), so
            // Apply normally works from the same source read the client saw. The request's shape
            // overrides are applied to that reading again.
            var detection = Detect(tfmDef, request.ShapeOverrides, refetch: false);
            // Accepted changes are looked up in the full diff, not only in the prompt set. This
            // lets the user accept a revision listed under AcknowledgedRevisions as well as a
            // prompted one.
            var fullDiff = SchemaDetectionPipeline.Diff(tfmDef, detection.Projected);

            var accepted = SelectAccepted(fullDiff, request.AcceptedFingerprints);

            // The destructive-confirmation safety gate lives here, not in the UI: the server decides
            // what is destructive from the detected change and only applies it once the confirmation
            // (force) has come back — the UI supplies the prompt and the signal, not the logic.
            var destructiveMessages = DestructiveMessages(accepted);
            // With Force unset, any accepted destructive revision stops the whole apply,
            // non-destructive ones included. The client must resend with Force to apply any of
            // them.
            if (destructiveMessages.Count > 0 && !request.Force)
                return new ApplyReaderSchemaResponse
                {
                    Applied = false,
                    PendingDestructiveMessages = destructiveMessages
                };

            // DryRun is checked after the destructive gate. An unconfirmed destructive dry run
            // still reports the pending messages, and nothing changes until the guarded run below.
            if (request.DryRun)
                return new ApplyReaderSchemaResponse
                {
                    Applied = false,
                    AppliedCount = accepted.Count,
                    Schema = BuildSchemaDto(tfmDef, detection)
                };

            // Applying the changes, saving the acknowledgements and merging namespaces run as one
            // guarded unit.
            var applyResult = RunGuarded(jobDef, () =>
            {
                var result = _schemaChangeApplier.Apply(tfmDef, detection.Projected, accepted);
                // The acknowledgement set is computed while the guarded run is in progress, from
                // the stored set as it was before this apply. See DecideAcknowledgements.
                SchemaAcknowledgementStore.Save(tfmDef, detection.Projected, DecideAcknowledgements(tfmDef, request));
                SchemaNamespaceMerge.MergeIntoTransform(tfmDef, detection.Projected);
                return result;
            }, out _);

            await _jobDefinitionLoader.AutoSaveDefinition(jobDef);

            return new ApplyReaderSchemaResponse
            {
                Applied = true,
                AppliedCount = applyResult.AppliedCount,
                ChildTransformHashes = applyResult.Propagated
                    ? tfmDef.DescendentTransformHashes()
                    : new List<string>(),
                Schema = BuildSchemaDto(tfmDef, detection)
            };
        }

        // The client confirms a detection with the loaded definition's change token. Apply derives
        // its proposal from that same definition, so it holds exactly the revisions the client
        // confirmed. A mismatch refuses the apply and the UI must re-detect.
        private void CheckDefinitionToken(TransformDefinition tfmDef, string suppliedToken)
        {
            if (string.IsNullOrEmpty(suppliedToken))
                throw LoadedDefinitionControllerBase.BadRequestException(TOKEN_REQUIRED_MESSAGE);

            // The token is recomputed from the definition as it is now. Any edit since the detect
            // call, by this user or another, gives a different token, and the request is refused
            // with a conflict.
            if (suppliedToken != _fieldMapService.ComputeDefinitionToken(tfmDef))
                throw LoadedDefinitionControllerBase.ConflictException(STALE_TOKEN_MESSAGE);
        }

        // Without a detection from the caller: checks the source and detects afresh.
        private ReaderSchemaDto BuildSchemaDto(TransformDefinition tfmDef)
        {
            return BuildSchemaDto(tfmDef, null);
        }

        private ReaderSchemaDto BuildSchemaDto(TransformDefinition tfmDef, SchemaDetectionResult detection)
        {
            var dto = new ReaderSchemaDto
            {
                TransformHash = tfmDef.HashCode,
                DefinitionToken = _fieldMapService.ComputeDefinitionToken(tfmDef),
                CanDetect = _schemaReaderFactory.CanDetect(tfmDef)
            };
            if (!dto.CanDetect)
            {
                dto.Error = "Schema detection is not supported for this reader type.";
                return dto;
            }

            // Source validity is answered by the reader's own IO-controller check. Checked only when
            // no detection was passed in; a passed detection has already read the source.
            if (detection == null)
            {
                try { dto.SourceValid = _schemaReaderFactory.IsValidSource(tfmDef); }
                catch (System.Exception e) { dto.Error = e.Message; return dto; }
                if (!dto.SourceValid)
                {
                    dto.Error = "Reader's IO controller is not valid: check the source is configured and accessible from the IMan host.";
                    return dto;
                }
            }
            else
            {
                // A passed-in detection has already read the source, so the IO-controller check is
                // skipped and the source is taken as valid.
                dto.SourceValid = true;
            }

            try
            {
                // Without a detection from the caller the source is read again.
                if (detection == null)
                    detection = Detect(tfmDef, null, refetch: true);

                var projected = detection.Projected;
                dto.DetectedRecordCount = projected.RecordCount();
                foreach (var rec in projected.Records)
                    dto.DetectedFieldCount += rec.FieldCount();

                // The prompt set: revisions still awaiting the user's decision.
                var decided = new HashSet<string>(System.StringComparer.Ordinal);
                foreach (var revision in PromptSet(tfmDef, projected).Revisions)
                {
                    decided.Add(SchemaAcknowledgementFilter.Fingerprint(revision));
                    dto.Revisions.Add(ToRevisionDto(revision));
                }

                // Differences outside the prompt set are not re-prompted, but stay visible so
                // the Configure dialog can still list them for later review.
                foreach (var revision in SchemaDetectionPipeline.Diff(tfmDef, projected).Revisions)
                {
                    // A revision in both the diff and the prompt set appears only once, under
                    // Revisions.
                    if (!decided.Contains(SchemaAcknowledgementFilter.Fingerprint(revision)))
                        dto.AcknowledgedRevisions.Add(ToRevisionDto(revision));
                }

                // The reader's namespace declarations, merged with the definition's own.
                if (projected.NamespaceDeclarations != null)
                    dto.NamespaceDeclarations =
                        SchemaNamespaceMerge.Merge(SchemaNamespaceMerge.Load(tfmDef), projected.NamespaceDeclarations);

                AddPivotCandidates(dto, tfmDef, detection);
            }
            catch (System.Exception e)
            {
                // A failure during detection is reported in Error, and the dto returns whatever
                // fields were filled in before the failure.
                dto.Error = e.Message;
            }

            return dto;
        }

        // Records the detection flags as pivot candidates are offered to the user, together with
        // the pivot count currently configured for them in the shape settings.
        private static void AddPivotCandidates(ReaderSchemaDto dto, TransformDefinition tfmDef, SchemaDetectionResult detection)
        {
            var snapshot = TransformDefinitionToSnapshot.ToSnapshot(tfmDef);
            // Candidates come from the natural snapshot, not the projected one. Projection may
            // already have reshaped pivoted records.
            foreach (var rec in detection.Natural.Records)
            {
                if (!rec.PivotCandidate || string.IsNullOrEmpty(rec.MatchKey))
                    continue;

                // Suppress match keys that are an ancestor of another record's match key which
                // has no pivot setting of its own.
                var descendantPrefix = SchemaSourcePath.NormaliseGroupKey(rec.MatchKey) + "/";
                // Example: with records "a" and "a/b", where "a/b" has no pivot setting, "a" is
                // skipped. Once "a/b" has a setting, "a" is offered again.
                if (detection.Natural.Records.Exists(r => r.MatchKey != null
                    && SchemaSourcePath.NormaliseGroupKey(r.MatchKey).StartsWith(descendantPrefix, System.StringComparison.Ordinal)
                    && !detection.Shape.Pivots.Exists(p => string.Equals(SchemaSourcePath.NormaliseGroupKey(p.RecordMatchKey), SchemaSourcePath.NormaliseGroupKey(r.MatchKey), System.StringComparison.Ordinal))))
                    continue;

                // Keys are normalised before every comparison, so the raw key and a setting's key
                // only need to agree after normalisation. The dto still carries the raw MatchKey.
                var matchKey = SchemaSourcePath.NormaliseGroupKey(rec.MatchKey);
                var existing = detection.Shape.Pivots.Find(p => string.Equals(SchemaSourcePath.NormaliseGroupKey(p.RecordMatchKey), matchKey, System.StringComparison.Ordinal));
                var definitionRecord = snapshot.Records.Find(r => string.Equals(SchemaSourcePath.NormaliseGroupKey(r.MatchKey), matchKey, System.StringComparison.Ordinal));
                dto.PivotCandidates.Add(new ReaderSchemaPivotDto
                {
                    MatchKey = rec.MatchKey,
                    DefinitionRecordId = definitionRecord != null ? definitionRecord.RecordId : string.Empty,
                    PivotMaxSeen = rec.PivotMaxSeen,
                    CurrentPivotCount = existing != null ? existing.PivotCount : 0
                });
            }
        }

        private SchemaDetectionResult Detect(TransformDefinition tfmDef, List<ReaderSchemaShapeOverrideDto> shapeOverrides, bool refetch)
        {
            var cache = _loadedJobDefinitionManager.GetLoadedState().SchemaDetections;
            // The stamp ties a cached reading to the definition's current state. A stamp mismatch
            // counts as a cache miss.
            var stamp = SchemaDetectionCache.ComputeStamp(tfmDef);

            SchemaSnapshot natural;
            if (refetch || !cache.TryGet(tfmDef.HashCode, stamp, out natural))
            {
                natural = _schemaReaderFactory.Detect(tfmDef);
                cache.Store(tfmDef.HashCode, stamp, natural);
            }

            return SchemaDetectionPipeline.Project(natural, tfmDef, ToShapeSettings(shapeOverrides));
        }

        private static List<SchemaShapeSetting> ToShapeSettings(List<ReaderSchemaShapeOverrideDto> shapeOverrides)
        {
            // Null stands for "no overrides", so projection uses the definition's own shape
            // settings.
            if (shapeOverrides == null || shapeOverrides.Count == 0)
                return null;

            var settings = new List<SchemaShapeSetting>();
            foreach (var o in shapeOverrides)
                settings.Add(new SchemaShapeSetting { RecordMatchKey = o.MatchKey, PivotCount = o.PivotCount });
            return settings;
        }

        // The revisions to put to the user.
        private static SchemaDifferenceResult PromptSet(TransformDefinition tfmDef, SchemaSnapshot projected)
        {
            return SchemaDetectionPipeline.PromptSet(tfmDef, projected);
        }

        // Which revisions actually apply: those of the proposal whose fingerprint was accepted.
        // Accepted fingerprints that match no revision of the proposal are ignored.
        private static List<SchemaRevision> SelectAccepted(SchemaDifferenceResult prompt,
            List<string> acceptedFingerprints)
        {
            var accepted = new List<SchemaRevision>();
            // Null or empty accepts nothing. Destructive messages are then empty and the apply
            // proceeds with zero revisions.
            if (acceptedFingerprints == null || acceptedFingerprints.Count == 0)
                return accepted;

            // Duplicate accepted fingerprints collapse to one entry. Each matching revision is
            // added once per occurrence in the proposal.
            var remaining = new HashSet<string>(acceptedFingerprints, System.StringComparer.Ordinal);
            foreach (var revision in prompt.Revisions)
            {
                if (remaining.Contains(SchemaAcknowledgementFilter.Fingerprint(revision)))
                    accepted.Add(revision);
            }

            return accepted;
        }

        // The acknowledged fingerprints after apply: the stored set, less those still pending a
        // user decision and those now accepted, plus those the user abandoned.
        private static HashSet<string> DecideAcknowledgements(TransformDefinition tfmDef, ApplyReaderSchemaRequest request)
        {
            var acknowledged = SchemaAcknowledgementStore.LoadAcknowledgedFingerprints(tfmDef);
            // The order matters: removals come first, then the union. A fingerprint that is both
            // pending and abandoned therefore ends up acknowledged.
            acknowledged.ExceptWith(request.PendingFingerprints ?? new List<string>());
            acknowledged.ExceptWith(request.AcceptedFingerprints ?? new List<string>());
            acknowledged.UnionWith(request.AcknowledgedFingerprints ?? new List<string>());
            return acknowledged;
        }

        private static List<string> DestructiveMessages(List<SchemaRevision> accepted)
        {
            var messages = new List<string>();
            foreach (var revision in accepted)
            {
                if (revision.IsDestructive)
                    messages.Add(string.IsNullOrEmpty(revision.Message) ? $"{revision.Type}: {revision.FieldName ?? revision.RecordId}" : revision.Message);
            }
            return messages;
        }

        private static ReaderSchemaRevisionDto ToRevisionDto(SchemaRevision revision)
        {
            return new ReaderSchemaRevisionDto
            {
                Type = revision.Type.ToString(),
                RecordId = revision.RecordId,
                ParentId = revision.ParentId,
                FieldName = revision.FieldName,
                MatchKey = revision.MatchKey,
                Message = revision.Message,
                Destructive = revision.IsDestructive,
                Fingerprint = SchemaAcknowledgementFilter.Fingerprint(revision)
            };
        }
    }
}
