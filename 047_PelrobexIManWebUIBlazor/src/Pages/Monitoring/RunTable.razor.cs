using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring;

/// <summary>
/// Table of integration runs, one row per run.
/// </summary>
public partial class RunTable : ComponentBase
{
    /// <summary>
    /// Per-row height (px) used to size the run table's virtualized list — one grid row per run,
    /// nothing taller.
    /// </summary>
    private const int RUN_ROW_HEIGHT_PX = 38;

    /// <summary>Runs to display in the table (already filtered upstream).</summary>
    [Parameter] public ICollection<IntegrationRunViewModel> Runs { get; set; } = new List<IntegrationRunViewModel>();

    /// <summary>Raised when a run is selected.</summary>
    [Parameter] public EventCallback<IntegrationRunViewModel> OnRunSelected { get; set; }

    /// <summary>Raised when a run's instance is selected.</summary>
    [Parameter] public EventCallback<IntegrationRunViewModel> OnInstanceSelected { get; set; }
}
