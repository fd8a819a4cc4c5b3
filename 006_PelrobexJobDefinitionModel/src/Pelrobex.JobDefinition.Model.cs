/*
 * Plain data shapes for editing a job definition: adding and deleting integrations, aggregate and
 * field-map grids, filter conditions, audit settings, and email and file tasks. They have no
 * behaviour. Hashes and ids tie requests back to a transform, a record or a calc record. Nesting
 * runs from an aggregate definition to its records, their calc records, and then their fields.
 * Collection properties with an initializer start empty rather than null; those without one stay
 * null until assigned.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Model
{
    /// <summary>
    /// Pairs the integration to open with the save option that applies to the integration currently
    /// loaded.
    /// </summary>
    public record AddIntegrationRequest
    {
        public string NewIntegrationId { get; set; }
        public Pelrobex.Resources.JobDefinitionOpenFileType OpenFileType { get; set; }
        public LoadedIntegrationSaveOption LoadedIntegrationSaveOption { get; set; }
    }
    /// <summary>
    /// Two autosave flags report separately on the integration being left and the one requested.
    /// Messages has no initializer, so it is null unless filled.
    /// </summary>
    public record AddIntegrationResult
    {
        public bool LoadedIntegrationHasAutosaved { get; set; }
        public bool RequestedIntegrationHasAutosaved { get; set; }
        public JobDefinitionModel JobDefinitionModel { get; set; }

        public List<string> Messages { get; set; }
    }

    /// <summary>
    /// One conditional calculation under an aggregate record. Its fields reuse the field-map field
    /// shape, so they carry the same hash, name and value dictionary.
    /// </summary>
    public class AggregateCalcRecordDto
    {
        public string CalcRecordId { get; set; }
        public string Description { get; set; }
        public string Condition { get; set; }
        public List<FieldMapFieldDto> Fields { get; set; } = new();
    }

    /// <summary>
    /// Built like FieldMapDto, with column descriptors and records keyed to a transform by
    /// TransformHash, but without a DefinitionToken.
    /// </summary>
    public class AggregateDefinitionDto
    {
        public string TransformHash { get; set; }
        public List<FieldMapColumnDto> Columns { get; set; } = new();
        public int Capabilities { get; set; }
        public List<AggregateRecordDto> Records { get; set; } = new();
    }

    /// <summary>
    /// RecordHash and RecordId are both carried, so requests can target a record by hash while the
    /// id stays available.
    /// </summary>
    public class AggregateRecordDto
    {
        public string RecordHash { get; set; }
        public string RecordId { get; set; }
        public bool DeleteChildRecords { get; set; }
        public List<AggregateCalcRecordDto> CalcRecords { get; set; } = new();
    }

    /// <summary>
    /// Returns the whole aggregate, not just the affected calc record, together with that calc
    /// record's id.
    /// </summary>
    public class AggregateUpdateResponse
    {
        public string CalcRecordId { get; set; }
        public AggregateDefinitionDto Aggregate { get; set; }
    }

    /// <summary>
    /// AuditSummary has no initializer and stays null unless set, unlike the lists in the grid
    /// DTOs.
    /// </summary>
    public class AuditDefinitionDto
    {
        public eTransformErrorAction ErrorAction { get; set; }
        public bool LogStart { get; set; }
        public bool LogEnd { get; set; }
        public bool ReportWarnings { get; set; }
        public string ReportGroup { get; set; }
        public string SummaryHeader { get; set; }
        public List<string> AuditSummary { get; set; }
    }

    /// <summary>
    /// TransformHash selects the flatten transform to change.
    /// </summary>
    public class ChangeFlattenJoinTypeRequest
    {
        public string TransformHash { get; set; }
        public bool JoinType { get; set; }
    }

    public class ChangeFlattenToRequest
    {
        public string TransformHash { get; set; }
        public string FlattenToRecordId { get; set; }
    }
    
    public class ChatFeatureDto
    {
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// Condition and Description here become the matching properties of the new calc record under
    /// the record named by RecordHash.
    /// </summary>
    public class CreateAggregateCalcRecordRequest
    {
        public string TransformHash { get; set; }
        public string RecordHash { get; set; }
        public string Description { get; set; }
        public string Condition { get; set; }
    }

    /// <summary>
    /// A calc record is located by transform, then record, then calc record id.
    /// </summary>
    public class DeleteAggregateCalcRecordRequest
    {
        public string TransformHash { get; set; }
        public string RecordHash { get; set; }
        public string CalcRecordId { get; set; }
    }

    public record DeleteIntegrationRequest
    {
        /// <summary>
        /// As a const, this text is copied into any assembly that references it, so changing it
        /// means rebuilding those callers too.
        /// </summary>
        public const string ARE_YOU_SURE_CONFIRMATION = "DELETE";
        public string IntegrationId { get; set; }
        public string AreYouSure { get; set; }
    }
    public record DeleteIntegrationResult
    {
        public bool Success { get; set; }
    }

    /// <summary>
    /// Bundles the palette with the transforms so both travel in one response.
    /// </summary>
    public class DiagramModel
    {
        public PaletteModel PaletteModel { get; set; }
        public Transforms Model { get; set; }
    }

    /// <summary>
    /// Settings for SMTP sending (recipients, body, attachments) and POP retrieval (filters, output
    /// directory, deletion) sit in one class next to TaskAction. Body and Attachments are null by
    /// default.
    /// </summary>
    public class EmailTask
    {
        public eEmailTaskAction TaskAction { get; set; }
        public string SmtpSystemId { get; set; }
        public string PopSystemId { get; set; }
        public string Folder { get; set; }
        public string MoveFolder { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Cc { get; set; }
        public string Bcc { get; set; }
        public string Subject { get; set; }
        public bool IndividualEmails { get; set; }
        public bool SendNoData { get; set; }
        public string SegmentBy { get; set; }
        public bool UseInternalStylesheet { get; set; }
        public bool EmbedMime { get; set; }
        public List<string> Body { get; set; }
        public List<string> Attachments { get; set; }
        public string FileSystemId { get; set; }
        public string AddressFilter { get; set; }
        public string SubjectFilter { get; set; }
        public string OutputDirectory { get; set; }
        public bool DeleteFromServer { get; set; }
        public string AttachmentFilter { get; set; }
        public string UidlFilter { get; set; }
        public string ReadStateField { get; set; }
    }

    /// <summary>
    /// Describes one grid column. Key is what the Values dictionaries of FieldMapFieldDto are
    /// indexed by.
    /// </summary>
    public class FieldMapColumnDto
    {
        public string Key { get; set; }
        public string Header { get; set; }
        public string Kind { get; set; }
        public bool ReadOnly { get; set; }
        public bool Visible { get; set; }
    }

    /// <summary>
    /// DefinitionToken travels with the grid alongside the same transform, column and record layout
    /// as an aggregate.
    /// </summary>
    public class FieldMapDto
    {
        public string TransformHash { get; set; }
        public List<FieldMapColumnDto> Columns { get; set; } = new();
        public int Capabilities { get; set; }
        public List<FieldMapRecordDto> Records { get; set; } = new();
        public string DefinitionToken { get; set; }
    }

    /// <summary>
    /// Both CurrentFieldName and FieldName are kept, so a rename can be seen by comparing them. The
    /// [] collection expression gives an empty dictionary.
    /// </summary>
    public class FieldMapFieldDto
    {
        public string FieldHash { get; set; }
        public string CurrentFieldName { get; set; }
        public string FieldName { get; set; }
        public int FieldType { get; set; }
        public bool Selected { get; set; }
        public bool FromParent { get; set; }
        public Dictionary<string, string> Values { get; set; } = [];
    }

    /// <summary>
    /// Per-record capability flags sit beside the grid-level ones in FieldMapDto.
    /// </summary>
    public class FieldMapRecordDto
    {
        public string RecordHash { get; set; }
        public string RecordId { get; set; }
        public int Capabilities { get; set; }
        public List<FieldMapFieldDto> Fields { get; set; } = new List<FieldMapFieldDto>();
        public Dictionary<string, string> RecordAttributes { get; set; } = new();
    }

    /// <summary>
    /// The compression settings share this class with copy or move paths and filters.
    /// </summary>
    public class FileTask
    {
        public eNonDataFileSystemTask TaskAction { get; set; }
        public string FileSystemId { get; set; }
        public string SourcePath { get; set; }
        public string SourceFileFilter { get; set; }
        public string DestinationPath { get; set; }
        public string DestinationFileFilter { get; set; }
        public bool AutocreateDestinationFolder { get; set; }
        
        public string CompressionPassword { get; set; }
        public bool CompressionOverwriteExisting { get; set; }
        public bool CompressionAddExisting { get; set; }
    }

    /// <summary>
    /// Holds one condition per record, each identified by both hash and id.
    /// </summary>
    public class FilterDefinitionDto
    {
        public List<FilterRecordCondition> Records { get; set; } = new();
    }

    public class FilterRecordCondition
    {
        public string RecordHash { get; set; }
        public string RecordId { get; set; }
        public string Condition { get; set; }
    }
}
