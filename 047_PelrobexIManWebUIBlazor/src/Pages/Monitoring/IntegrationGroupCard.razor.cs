/*
 * Supplies the state behind a card for one group of integration runs read from an
 * IIntegrationGroupFeed. It provides run counts formatted with thousands separators, a capped
 * height for the runs grid and the run list after the card's toggles are applied. Selecting a run
 * or an instance is handed to the parent through two separate callbacks. With no feed, the counts
 * read "0" and the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring
{
    public partial class IntegrationGroupCard : ComponentBase, IDisposable
    {
        private const int MAX_VISIBLE_RUNS_PER_GROUP = 5;
        private const int RUN_ROW_HEIGHT_PX = 38;
        private const int RUN_GRID_HEADER_HEIGHT_PX = 40;

        [Parameter]
        public IIntegrationGroupFeed? Feed { get; set; }

        [Parameter]
        public string? Description { get; set; }

        [Parameter]
        public EventCallback<IntegrationRunViewModel> OnRunSelected { get; set; }

        [Parameter]
        public EventCallback<IntegrationRunViewModel> OnInstanceSelected { get; set; }

        private IIntegrationGroupFeed? _subscribedFeed;
        private bool _isCollapsed;
        private bool _hideNoData;
        private bool _showErrorsOnly;
        /// <summary>
        /// The height is the grid header plus five rows: 40 + 5 × 38 = 230 px.
        /// </summary>
        private static int RunsMaxHeightPx =>
            RUN_GRID_HEADER_HEIGHT_PX + MAX_VISIBLE_RUNS_PER_GROUP * RUN_ROW_HEIGHT_PX;
        private string RunCountDisplay =>
            Feed != null ? Feed.TotalRunCount.ToString("N0") : "0";
        private string FailedRunCountDisplay =>
            Feed != null ? Feed.FailedRunCount.ToString("N0") : "0";
        private List<IntegrationRunViewModel> FilteredRuns
        {
            get
            {
                if (Feed == null) return new();
                var runs = Feed.Runs.ToList();
                // The two filters stack: with both on, a run must have TotalErrors above zero and
                // also the Errors status. With neither on, every run in the feed comes back as a
                // fresh list.
                if (_hideNoData)
                    runs = runs.Where(r => r.TotalErrors > 0).ToList();
                if (_showErrorsOnly)
                    runs = runs.Where(r => r.Status == IntegrationRunStatus.Errors).ToList();
                return runs;
            }
        }

    }
}
