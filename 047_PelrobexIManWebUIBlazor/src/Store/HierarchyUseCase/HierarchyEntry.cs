/*
 * Immutable state for one hierarchy setup. It uses a single busy flag in place of separate loading
 * and saving flags, alongside the setup and the last error.
 */
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.HierarchyUseCase;
public record HierarchyEntry
{
    /// <summary>
    /// Shared default: the setup and error are null, and IsBusy is false.
    /// </summary>
    public static readonly HierarchyEntry Empty = new();
    private readonly HierarchySetupDto _setup;
    private readonly bool _isBusy;
    private readonly string _errorMessage;
    public HierarchySetupDto Setup { get; init; }
    public bool IsBusy { get; init; }
    public string ErrorMessage { get; init; }
}
