/*
 * Wraps a Syncfusion grid of audit log rows and passes each selected row up to the parent. The
 * parent can also refresh the grid or its columns through the held grid reference. _grid is only
 * assigned after the grid has rendered, so before then both refresh methods do nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Grids;
using Pelrobex.Data.Model.AuditLogs;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring
{
    public partial class AuditLogResultsGrid : ComponentBase
    {
        private SfGrid<AuditLogDto>? _grid;

        [Parameter]
        public List<AuditLogDto>? Results { get; set; }

        [Parameter]
        public bool IsQuerying { get; set; }

        [Parameter]
        public bool HasSearched { get; set; }

        [Parameter]
        public EventCallback<AuditLogDto> OnRowSelected { get; set; }

        private async Task HandleRowSelected(RowSelectEventArgs<AuditLogDto> args)
        {
            // Stops the grid from re-rendering itself on selection, because the parent receives
            // the row and renders whatever it needs.
            args.PreventRender = true;
            if (args.Data != null)
            {
                await OnRowSelected.InvokeAsync(args.Data);
            }
        }

        public async Task RefreshColumns()
        {
            if (_grid != null)
                await _grid.RefreshColumnsAsync();
        }

        public async Task Refresh()
        {
            if (_grid != null)
                await _grid.Refresh(false);
        }
    }
}
