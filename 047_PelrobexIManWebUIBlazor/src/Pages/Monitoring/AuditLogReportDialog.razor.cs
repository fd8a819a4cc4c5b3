/*
 * Holds the parameters for a dialog that shows an audit log report: visibility with its binding
 * callback, header, loading flag, report HTML and error message.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Popups;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring
{
    public partial class AuditLogReportDialog : ComponentBase
    {
        [Parameter]
        public bool Visible { get; set; }

        [Parameter]
        public EventCallback<bool> VisibleChanged { get; set; }

        [Parameter]
        public string? Header { get; set; }

        [Parameter]
        public bool IsLoading { get; set; }

        [Parameter]
        public string? ReportHtml { get; set; }

        [Parameter]
        public string? ErrorMessage { get; set; }

        [Parameter]
        public EventCallback OnClose { get; set; }

        /// <summary>
        /// This only forwards the close to the parent and does not change Visible itself, so the
        /// parent decides whether the dialog hides.
        /// </summary>
        private async Task OnCloseAsync()
        {
            await OnClose.InvokeAsync();
        }
    }
}
