using System.Collections.Generic;
using Pelrobex.JobDefinition.Model.ReaderSetup;

namespace Pelrobex.IManWebUI.Blazor.Store.ReaderSetupUseCase;

/// <summary>
/// Signals that the Reader Setup for a transformation should be loaded.
/// </summary>
public class LoadReaderSetupAction
{
    /// <summary>
    /// The key that every action in this feature carries; the effects send it with each request and
    /// copy it onto the result action they dispatch.
    /// </summary>
    public string TransformHash { get; }

    public LoadReaderSetupAction(string transformHash)
    {
        TransformHash = transformHash;
    }
}

/// <summary>
/// Signals that the Reader Setup was loaded successfully.
/// </summary>
public class LoadReaderSetupSuccessAction
{
    public string TransformHash { get; }
    public ReaderSetupDto Setup { get; }

    public LoadReaderSetupSuccessAction(string transformHash, ReaderSetupDto setup)
    {
        TransformHash = transformHash;
        Setup = setup;
    }
}

/// <summary>
/// Signals that loading the Reader Setup failed.
/// </summary>
public class LoadReaderSetupFailureAction
{
    public string TransformHash { get; }
    public string ErrorMessage { get; }

    public LoadReaderSetupFailureAction(string transformHash, string errorMessage)
    {
        TransformHash = transformHash;
        ErrorMessage = errorMessage;
    }
}

/// <summary>
/// Signals that the user wants to update the reader's options (and optionally namespace declarations).
/// </summary>
public class UpdateReaderOptionsAction
{
    public string TransformHash { get; }
    /// <summary>
    /// Sent to the server as given, so the map should hold the full set of options the reader is
    /// meant to have.
    /// </summary>
    public Dictionary<string, string> Options { get; }
    public List<string> NamespaceDeclarations { get; }

    public UpdateReaderOptionsAction(string transformHash, Dictionary<string, string> options, List<string> namespaceDeclarations)
    {
        TransformHash = transformHash;
        Options = options;
        NamespaceDeclarations = namespaceDeclarations;
    }
}

/// <summary>
/// Signals that the user wants to update the reader's IOController (type, properties and/or
/// monitoring). The properties and the monitoring flag are optional, allowing a caller to
/// update a single facet without resending the rest.
/// </summary>
public class UpdateReaderIOControllerAction
{
    public string TransformHash { get; }
    /// <summary>
    /// Always sent, even when only the properties or the monitoring flag change.
    /// </summary>
    public int ControllerType { get; }
    /// <summary>
    /// Null leaves this facet out of the request, so one facet can be updated without resending the
    /// others.
    /// </summary>
    public Dictionary<string, string>? Properties { get; }
    public bool? Monitor { get; }

    public UpdateReaderIOControllerAction(
        string transformHash,
        int controllerType,
        Dictionary<string, string>? properties,
        bool? monitor)
    {
        TransformHash = transformHash;
        ControllerType = controllerType;
        Properties = properties;
        Monitor = monitor;
    }
}

/// <summary>
/// Signals that the user wants to reset the reader cursor to now (or to the beginning).
/// </summary>
public class ResetReadPositionAction
{
    public string TransformHash { get; }
    /// <summary>
    /// True posts to the reset-to-zero endpoint; false posts to the reset-to-now endpoint. Both
    /// carry only the transform hash.
    /// </summary>
    public bool ToStart { get; }

    public ResetReadPositionAction(string transformHash, bool toStart)
    {
        TransformHash = transformHash;
        ToStart = toStart;
    }
}

/// <summary>
/// Signals that the user wants to rewrite the persisted attributes of one already-written
/// row.
/// </summary>
public class UpdateReaderRecordAction
{
    public string TransformHash { get; }
    /// <summary>
    /// Identifies the single already-written row whose attributes are replaced.
    /// </summary>
    public string RecordHash { get; }
    public Dictionary<string, string> Attributes { get; }

    public UpdateReaderRecordAction(
        string transformHash,
        string recordHash,
        Dictionary<string, string> attributes)
    {
        TransformHash = transformHash;
        RecordHash = recordHash;
        Attributes = attributes;
    }
}

/// <summary>
/// Signals that the user wants to associate an HTTP listener with an inbound endpoint.
/// </summary>
public class AssociateHttpListenerAction
{
    public string TransformHash { get; }
    /// <summary>
    /// Sent with the transform hash to the associate-listener endpoint.
    /// </summary>
    public string EndpointId { get; }

    public AssociateHttpListenerAction(string transformHash, string endpointId)
    {
        TransformHash = transformHash;
        EndpointId = endpointId;
    }
}

/// <summary>
/// Signals that the authoritative Reader Setup snapshot arrived and should replace the state
/// (e.g. after a successful update).
/// </summary>
public class ReaderSetupUpdatedAction
{
    /// <summary>
    /// Every successful save in this feature ends in this action, carrying the setup snapshot the
    /// server returned.
    /// </summary>
    public string TransformHash { get; }
    public ReaderSetupDto Setup { get; }

    public ReaderSetupUpdatedAction(string transformHash, ReaderSetupDto setup)
    {
        TransformHash = transformHash;
        Setup = setup;
    }
}

/// <summary>
/// Signals that saving the Reader Setup failed.
/// </summary>
public class ReaderSetupSaveFailureAction
{
    public string TransformHash { get; }
    /// <summary>
    /// Either the server's response body or, when that body is empty, the HTTP reason phrase; for
    /// exceptions, the exception message.
    /// </summary>
    public string ErrorMessage { get; }

    public ReaderSetupSaveFailureAction(string transformHash, string errorMessage)
    {
        TransformHash = transformHash;
        ErrorMessage = errorMessage;
    }
}
