using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.AggregateUseCase;
using Pelrobex.IManWebUI.Blazor.Store.CustomReaderUseCase;
using Pelrobex.IManWebUI.Blazor.Store.EmailTaskUseCase;
using Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;
using Pelrobex.IManWebUI.Blazor.Store.FileTaskUseCase;
using Pelrobex.IManWebUI.Blazor.Store.FilterUseCase;
using Pelrobex.IManWebUI.Blazor.Store.FlattenUseCase;
using Pelrobex.IManWebUI.Blazor.Store.FtpTaskUseCase;
using Pelrobex.IManWebUI.Blazor.Store.HierarchyUseCase;
using Pelrobex.IManWebUI.Blazor.Store.ProcessTaskUseCase;
using Pelrobex.IManWebUI.Blazor.Store.ReaderSchemaUseCase;
using Pelrobex.IManWebUI.Blazor.Store.ReaderSetupUseCase;
using Pelrobex.IManWebUI.Blazor.Store.ScriptTaskUseCase;
using Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase;
using Pelrobex.IManWebUI.Blazor.Store.TransformFieldsUseCase;
using Pelrobex.IManWebUI.Blazor.Store.TransformSetupUseCase;
using Pelrobex.IManWebUI.Blazor.Store.WriterSetupUseCase;
using Pelrobex.JobDefinition.Model;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase
{
    /// <summary>
    /// Fluxor feature state for the job editor page; it is replaced as a whole record, never
    /// mutated, so every change goes through a reducer producing a new instance.
    /// </summary>
    [FeatureState]
    public record JobDefinitionEditorState
    {
        public JobDefinitionModel JobDefinitionModel { get; init; }
        public bool HasLoadedDiagram { get; init; }
        public bool IsLoadingIntegration { get; init; }
        /// <summary>
        /// Derived, not stored: the editor counts as loaded exactly when a model is present, so
        /// clearing the model also clears this flag.
        /// </summary>
        public bool IsLoaded => JobDefinitionModel != null;

        /// <summary>
        /// Composed header contributed by the Definition use case slice.
        /// Holds the light slice the page needs (model/diagram/integration loaded
        /// flags) without per-transform projections of the whole model.
        /// </summary>
        public JobDefinitionHeader Header => new() {
            JobDefinitionModel = JobDefinitionModel,
            HasLoadedDiagram = HasLoadedDiagram,
            IsLoadingIntegration = IsLoadingIntegration,
            IsSaving = IsSaving,
            SelectedReportGroup = SelectedReportGroup,
        };

        /// <summary>True from a save request until the service has answered it.</summary>
        public bool IsSaving { get; init; }

        /// <summary>The report group id the audit tab has selected.</summary>
        public string SelectedReportGroup { get; init; }

        /// <summary>
        /// Keyed by transform hash; a transform with no entry has no cached editor state, and
        /// evicting its key is how its editors are forced to reload.
        /// </summary>
        public IReadOnlyDictionary<string, TransformEditorEntry> Entries { get; init; }

        /// <summary>A transform's editor entry, with an empty field map entry where it has none yet.</summary>
        public TransformEditorEntry ForTransform(string transformHash)
        {
            TransformEditorEntry entry = (transformHash == null ? null : Entries?.GetValueOrDefault(transformHash)) ?? TransformEditorEntry.Empty;
            return entry.FieldMap == null ? entry with { FieldMap = FieldMapEntry.Empty } : entry;
        }
    }

    /// <summary>
    /// Definition (model) use case own state slice. Holds the runtime
    /// definition artifacts (model, diagram-loaded flag, integration-loading flag).
    /// </summary>
    public record JobDefinitionHeader
    {
        /// <summary>
        /// Same values as the matching properties on JobDefinitionEditorState; this header is
        /// rebuilt on every read of Header, so it is a snapshot, not a live view.
        /// </summary>
        public JobDefinitionModel JobDefinitionModel { get; init; }
        public bool HasLoadedDiagram { get; init; }
        public bool IsLoadingIntegration { get; init; }
        /// <summary>
        /// Mirrors JobDefinitionEditorState.IsLoaded and must stay in step with it.
        /// </summary>
        public bool IsLoaded => JobDefinitionModel != null;
        public bool IsSaving { get; init; }
        public string SelectedReportGroup { get; init; }

        /// <summary>A definition (or the empty one that carries the palette) is in the store.</summary>
        public bool HasLoadedDefinition => IsLoaded;
        /// <summary>The definition has no integration id yet: nothing has been opened or added.</summary>
        public bool IsNewDefinition => string.IsNullOrEmpty(JobDefinitionModel?.IntegrationId);
        public bool IsLoading => IsLoadingIntegration;
        /// <summary>No save is outstanding.</summary>
        public bool IsIdle => !IsSaving;
    }

    /// <summary>
    /// Dispatched when the upstream node's config has been saved and the model has
    /// been updated — identifies the changed transform and its direct children so
    /// the page can control which transform editors remain cached.
    /// </summary>
    public class UpstreamModelChangedAction
    {
        /// <summary>
        /// Hash of the transform whose saved config changed; its own editor entry is what the page
        /// decides to keep or drop.
        /// </summary>
        public string ChangedTransformHash { get; }
        /// <summary>
        /// Only the direct children are listed, so descendants further down are not named by this
        /// action.
        /// </summary>
        public IReadOnlyList<string> ChildTransformHashes { get; }
        public UpstreamModelChangedAction(string changedTransformHash, IReadOnlyList<string> childTransformHashes)
        {
            ChangedTransformHash = changedTransformHash;
            ChildTransformHashes = childTransformHashes;
        }
    }

    /// <summary>
    /// Removes a single transform's isolated editor entry from the TransformEditor
    /// store. Fluxor reducers must be pure, so the page dispatches this action instead of
    /// mutating state itself.
    /// </summary>
    public class EvictTransformEditorStateAction
    {
        /// <summary>
        /// Key into Entries; removing it discards every per-step editor entry for that transform at
        /// once.
        /// </summary>
        public string TransformHash { get; }
        public EvictTransformEditorStateAction(string transformHash) => TransformHash = transformHash;
    }

    /// <summary>
    /// Sets the notification message for a single transform editor entry.
    /// </summary>
    public class ShowTransformNotificationAction
    {
        /// <summary>
        /// Key into Entries for the entry whose Notification is set.
        /// </summary>
        public string TransformHash { get; }
        public string Message { get; }
        public ShowTransformNotificationAction(string transformHash, string message)
        {
            TransformHash = transformHash;
            Message = message;
        }
    }

    /// <summary>
    /// Clears the notification message for a single transform editor entry.
    /// </summary>
    public class ClearTransformNotificationAction
    {
        /// <summary>
        /// Key into Entries for the entry whose Notification is cleared.
        /// </summary>
        public string TransformHash { get; }
        public ClearTransformNotificationAction(string transformHash) => TransformHash = transformHash;
    }

    /// <summary>
    /// Per-transform isolated editor state, keyed by transform hash in the Entries dictionary.
    /// Each node selection gets its own TransformSetupEntry, FieldMapEntry, etc., so switching
    /// nodes never causes a component to reload unexpectedly.
    /// </summary>
    public record TransformEditorEntry
    {
        public TransformSetupEntry TransformSetup { get; init; }
        public FieldMapEntry FieldMap { get; init; }
        public WriterSetupEntry WriterSetup { get; init; }
        public ReaderSetupEntry ReaderSetup { get; init; }
        public ReaderSchemaEntry ReaderSchema { get; init; }
        public CustomReaderEntry CustomReader { get; init; }
        public FilterEntry Filter { get; init; }
        public FlattenEntry Flatten { get; init; }
        public HierarchyEntry Hierarchy { get; init; }
        public AggregateEntry Aggregate { get; init; }
        public FileTaskEntry FileTask { get; init; }
        public FtpTaskEntry FtpTask { get; init; }
        public ScriptTaskEntry ScriptTask { get; init; }
        public SystemConnectorEntry SystemConnector { get; init; }
        public ProcessTaskEntry ProcessTask { get; init; }
        public EmailTaskEntry EmailTask { get; init; }
        public TransformFieldsEntry TransformFields { get; init; }
        public string Notification { get; init; }

        /// <summary>
        /// Shared instance with every step entry null, used as a starting value; records are
        /// immutable, so sharing it is harmless and updates produce new copies via
        /// with-expressions.
        /// </summary>
        public static readonly TransformEditorEntry Empty = new();
    }
}
