/*
 * Holds one integration run for display: its ids, status and label, start and end times, a
 * preformatted start time and duration, and error counts split into aborted and rejected. A new
 * instance starts with an empty InstanceId and the Running status.
 */
using System;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring
{
    [System.Diagnostics.DebuggerDisplay("{IntegrationId,nq} #{InstanceId,nq} {Status}")]
    public class IntegrationRunViewModel
    {
        public string? IntegrationId { get; set; }
        public string InstanceId { get; set; } = "";
        public IntegrationRunStatus Status { get; set; } = IntegrationRunStatus.Running;
        public string? StatusLabel { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public string? StartTimeDisplay { get; set; }
        public string? Duration { get; set; }
        public int TotalErrors { get; set; }
        public int AbortedErrors { get; set; }
        public int RejectedErrors { get; set; }
    }
}
