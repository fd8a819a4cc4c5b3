using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.ReaderSetup;

namespace Pelrobex.IManWebUI.Blazor.Store.ReaderReloadUseCase;

/// <summary>
/// Signals that the user has asked for a reader to be reloaded.
/// </summary>
public class ReloadReaderAction
{
    public string TransformHash { get; }

    public ReloadReaderAction(string transformHash)
    {
        TransformHash = transformHash;
    }
}

/// <summary>
/// Signals that the reader was reloaded successfully, carrying the post-reload field map,
/// hierarchy and reader setup.
/// </summary>
public class ReaderReloadedAction
{
    public string TransformHash { get; }
    /// <summary>
    /// May be null in the reloaded result; only the reader setup is required.
    /// </summary>
    public FieldMapDto? FieldMap { get; }
    public HierarchySetupDto? Hierarchy { get; }
    /// <summary>
    /// The only part guaranteed to be present after a reload.
    /// </summary>
    public ReaderSetupDto ReaderSetup { get; }

    public ReaderReloadedAction(
        string transformHash,
        FieldMapDto? fieldMap,
        HierarchySetupDto? hierarchy,
        ReaderSetupDto readerSetup)
    {
        TransformHash = transformHash;
        FieldMap = fieldMap;
        Hierarchy = hierarchy;
        ReaderSetup = readerSetup;
    }
}
