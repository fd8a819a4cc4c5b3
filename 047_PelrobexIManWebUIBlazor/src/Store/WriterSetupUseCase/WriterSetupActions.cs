/*
 * Defines immutable action messages for loading and editing the writer setup of one transform.
 * Each action carries a transform hash, which keeps state for different transforms apart. The load
 * action has a success action that carries the loaded WriterSetupDto and a failure action that
 * carries an error message. The update action carries new writer options and namespace
 * declarations.
 */
using System.Collections.Generic;
using Pelrobex.JobDefinition.Model.WriterSetup;

namespace Pelrobex.IManWebUI.Blazor.Store.WriterSetupUseCase;

public class LoadWriterSetupAction
{
    public string TransformHash { get; }
    public LoadWriterSetupAction(string transformHash)
    {
        TransformHash = transformHash;
    }
}

public class LoadWriterSetupSuccessAction
{
    public string TransformHash { get; }
    public WriterSetupDto Setup { get; }
    public LoadWriterSetupSuccessAction(string transformHash, WriterSetupDto setup)
    {
        TransformHash = transformHash;
        Setup = setup;
    }
}

public class LoadWriterSetupFailureAction
{
    public string TransformHash { get; }
    public string ErrorMessage { get; }
    public LoadWriterSetupFailureAction(string transformHash, string errorMessage)
    {
        TransformHash = transformHash;
        ErrorMessage = errorMessage;
    }
}

public class UpdateWriterOptionsAction
{
    public string TransformHash { get; }
    public Dictionary<string, string> Options { get; }
    public List<string> NamespaceDeclarations { get; }
    /// <summary>
    /// The dictionary and list are stored by reference, so any later change the sender makes to
    /// them shows up in this action.
    /// </summary>
    public UpdateWriterOptionsAction(string transformHash, Dictionary<string, string> options, List<string> namespaceDeclarations)
    {
        TransformHash = transformHash;
        Options = options;
        NamespaceDeclarations = namespaceDeclarations;
    }
}
