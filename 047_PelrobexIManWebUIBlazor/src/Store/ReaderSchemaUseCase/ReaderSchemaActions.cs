using System.Collections.Generic;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.ReaderSchemaUseCase;

/// <summary>
/// Signals that the reader's schema should be refreshed from its source system.
/// </summary>
public class RefreshSchemaAction
{
    public string TransformHash { get; }

    public RefreshSchemaAction(string transformHash)
    {
        TransformHash = transformHash;
    }
}

/// <summary>
/// Signals that a schema detection prompt was received from the server.
/// </summary>
public class SchemaPromptReceivedAction
{
    public string TransformHash { get; }
    public ReaderSchemaDto Schema { get; }

    public SchemaPromptReceivedAction(string transformHash, ReaderSchemaDto schema)
    {
        TransformHash = transformHash;
        Schema = schema;
    }
}

/// <summary>
/// Signals that schema detection failed.
/// </summary>
public class SchemaDetectionFailureAction
{
    public string TransformHash { get; }
    public string ErrorMessage { get; }

    public SchemaDetectionFailureAction(string transformHash, string errorMessage)
    {
        TransformHash = transformHash;
        ErrorMessage = errorMessage;
    }
}

/// <summary>
/// Signals that the user has chosen to apply (or dry-run) changes to a reader's schema.
/// Carries the definition token the UI received with the fingerprints and the subset of
/// fingerprints to accept.
/// </summary>
public class ApplySchemaChangesAction
{
    public string TransformHash { get; }
    /// <summary>
    /// The token received together with the fingerprints; it is posted back so the choices refer to
    /// that same set.
    /// </summary>
    public string DefinitionToken { get; }
    public List<string> AcceptedFingerprints { get; }
    public bool Force { get; }
    public List<ReaderSchemaShapeOverrideDto> ShapeOverrides { get; }
    public bool DryRun { get; }
    public List<string> AcknowledgedFingerprints { get; }
    /// <summary>
    /// The pending fingerprints of the advance being acted on.
    /// </summary>
    public List<string> PendingFingerprints { get; }
    /// <summary>
    /// Defaults to false, so callers that leave it out make a normal apply request.
    /// </summary>
    public bool IsAcknowledgementOnly { get; }

    public ApplySchemaChangesAction(
        string transformHash,
        string definitionToken,
        List<string> acceptedFingerprints,
        bool force,
        List<ReaderSchemaShapeOverrideDto>? shapeOverrides,
        bool dryRun,
        List<string>? acknowledgedFingerprints,
        List<string>? pendingFingerprints,
        bool isAcknowledgementOnly = false)
    {
        TransformHash = transformHash;
        DefinitionToken = definitionToken;
        AcceptedFingerprints = acceptedFingerprints;
        Force = force;
        // The optional lists become empty when null, so consumers can enumerate them without null
        // checks.
        ShapeOverrides = shapeOverrides ?? new List<ReaderSchemaShapeOverrideDto>();
        DryRun = dryRun;
        AcknowledgedFingerprints = acknowledgedFingerprints ?? new List<string>();
        PendingFingerprints = pendingFingerprints ?? new List<string>();
        IsAcknowledgementOnly = isAcknowledgementOnly;
    }
}

/// <summary>
/// Signals that the user's schema choices were applied successfully (or, for a dry run,
/// that the changes would be applied).
/// </summary>
public class SchemaChangesAppliedAction
{
    public string TransformHash { get; }
    /// <summary>
    /// For a dry run this describes what would change rather than what was changed.
    /// </summary>
    public ApplyReaderSchemaResponse Response { get; }

    public SchemaChangesAppliedAction(string transformHash, ApplyReaderSchemaResponse response)
    {
        TransformHash = transformHash;
        Response = response;
    }
}
