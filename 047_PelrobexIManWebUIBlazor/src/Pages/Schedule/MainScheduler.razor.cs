/*
 * Serves the /Schedule page, holding the percentage limits for its split panes and the injected
 * job viewer and user options services; its clear handler passes the clear on to the job viewer
 * manager's ClearListener.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;
using Pelrobex.IManWebUI.Blazor.Services;
using Syncfusion.Blazor.Layouts;

namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule
{
    /// <summary>
    /// Main scheduler page with split pane layout
    /// </summary>
    [Route("/Schedule")]
    public partial class MainScheduler : ComponentBase
    {

        // ================================
        // Split Pane Configuration
        // ================================

        // Pane size constraints (percentages)
        private const double PANE_MIN_PERCENT = 30;
        private const double PANE_MAX_PERCENT = 70;
        private const double PANE_DEFAULT_PERCENT = 50;

        private SplitterPaneSizeBinder? _paneSizeBinder;

        [Inject]
        public IJobViewerManager JobViewerManager { get; set; }

        [Inject]
        private IUserOptionsService UserOptionsService { get; set; }

        private async Task ClearHandler()
        {
            // Awaited, so the handler's task completes only after ClearListener has finished.
            await JobViewerManager.ClearListener();
        }
    }
}
