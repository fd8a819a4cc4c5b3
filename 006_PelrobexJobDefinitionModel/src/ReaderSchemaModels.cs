#nullable disable
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model
{
    // Reader schema DTOs. Returned by GetReaderSchema and
    // accepted by ApplyReaderSchema.

    /// <summary>
    /// Result of a schema detection call against a reader. Carries flags
    /// summarising whether detection is useful at this step, plus the
    /// projected revisions split into Revisions (currently unseen) and
    /// AcknowledgedRevisions (already acknowledged).
    /// </summary>
    public class ReaderSchemaDto
    {
        /// <summary>
        /// No list here has an initializer, so a list that was not sent stays null rather than
        /// empty. Readers must handle both cases.
        /// </summary>
        public string TransformHash   { get; set; }

        /// <summary>
        /// Identity token captured when this DTO was produced. The client
        /// echoes it on ApplyReaderSchema. Opaque to the client — just
        /// round-trip the string.
        /// </summary>
        public string DefinitionToken { get; set; }

        /// <summary>True when the preview produced a usable DataSchema.</summary>
        public bool CanDetect         { get; set; }

        /// <summary>True when the step's source pointed at a readable file.</summary>
        public bool SourceValid       { get; set; }

        /// <summary>Reader's own error message when CanDetect is false.</summary>
        public string Error           { get; set; }

        /// <summary>
        /// These counts default to 0, so a 0 alone does not show whether detection ran. Check
        /// CanDetect as well.
        /// </summary>
        public int DetectedRecordCount { get; set; }
        public int DetectedFieldCount  { get; set; }

        /// <summary>Currently-unseen revisions the designer should surface.</summary>
        public List<ReaderSchemaRevisionDto> Revisions { get; set; } = new();

        /// <summary>
        /// Revisions that have already been acknowledged.
        /// </summary>
        public List<ReaderSchemaRevisionDto> AcknowledgedRevisions { get; set; } = new();

        /// <summary>
        /// Lines of the step's NamespaceDeclarations property, in order.
        /// </summary>
        public List<string> NamespaceDeclarations { get; set; }

        /// <summary>
        /// Pivot candidates for this source — per class (DefinitionRecordId +
        /// MatchKey) the highest count seen and the current pivot count.
        /// </summary>
        public List<ReaderSchemaPivotDto>    PivotCandidates { get; set; } = new();
    }

    /// <summary>
    /// A class is identified by the pair DefinitionRecordId and MatchKey, so both fields must
    /// travel together.
    /// </summary>
    public class ReaderSchemaPivotDto
    {
        public string MatchKey         { get; set; }
        public string DefinitionRecordId { get; set; }
        /// <summary>
        /// PivotMaxSeen and CurrentPivotCount are both per class. For example, 3 seen against a
        /// current count of 2 shows an arity change.
        /// </summary>
        public int    PivotMaxSeen     { get; set; }
        public int    CurrentPivotCount { get; set; }
    }

    /// <summary>
    /// Operator's class-shape resolution for a pending Repeat-class
    /// arity change. Forwarded by ApplyReaderSchemaRequest.
    /// </summary>
    public class ReaderSchemaShapeOverrideDto
    {
        /// <summary>
        /// This is keyed by MatchKey alone, unlike ReaderSchemaPivotDto, which also carries
        /// DefinitionRecordId.
        /// </summary>
        public string MatchKey  { get; set; }
        public int    PivotCount { get; set; }
    }

    /// <summary>
    /// Single revision as serialised for the designer.
    /// </summary>
    public class ReaderSchemaRevisionDto
    {
        /// <summary>
        /// Type is a free string rather than an enum, so new revision kinds need no change to this
        /// contract.
        /// </summary>
        public string Type        { get; set; }
        public string RecordId    { get; set; }
        public string ParentId    { get; set; }
        public string FieldName   { get; set; }
        public string MatchKey    { get; set; }
        public string Message     { get; set; }
        public bool   Destructive { get; set; }

        /// <summary>
        /// Fingerprint of this revision, echoed by the designer on apply.
        /// </summary>
        public string Fingerprint { get; set; }
    }

    /// <summary>
    /// Request to apply reader schema revisions, resolved by fingerprint.
    /// </summary>
    public class ApplyReaderSchemaRequest
    {
        public string       TransformHash           { get; set; }
        /// <summary>
        /// Identity token from the prior ReaderSchemaDto.
        /// </summary>
        public string       DefinitionToken         { get; set; }
        /// <summary>
        /// Each list holds Fingerprint values taken from ReaderSchemaRevisionDto entries of the
        /// prior detection result.
        /// </summary>
        public List<string> AcceptedFingerprints    { get; set; }

        public List<string> AcknowledgedFingerprints { get; set; }
        public List<string> PendingFingerprints     { get; set; }
        /// <summary>
        /// Force is a plain flag that defaults to false when not sent.
        /// </summary>
        public bool         Force                   { get; set; }

        /// <summary>
        /// Operator's per-class shape choices for pending Repeat-class
        /// arity changes.
        /// </summary>
        public List<ReaderSchemaShapeOverrideDto> ShapeOverrides { get; set; }

        /// <summary>
        /// Dry-run mode: the caller sees the outcome without persisting
        /// any changes.
        /// </summary>
        public bool         DryRun                  { get; set; }
    }

    /// <summary>
    /// Result of ApplyReaderSchema.
    /// </summary>
    public class ApplyReaderSchemaResponse
    {
        public bool                       Applied                  { get; set; }
        public int                        AppliedCount             { get; set; }
        /// <summary>
        /// These messages describe destructive revisions that were not applied in this call.
        /// </summary>
        public List<string>               PendingDestructiveMessages { get; set; }
        public List<string>               ChildTransformHashes     { get; set; }
        /// <summary>
        /// Schema is the same DTO shape that GetReaderSchema returns, so the client can repaint
        /// from it directly.
        /// </summary>
        public ReaderSchemaDto            Schema                   { get; set; }
    }
}
