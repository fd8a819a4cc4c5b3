/*
 * Shows the state of the monitoring hub connection as a coloured dot and a label. Both are read
 * from the injected monitoring manager whenever the component renders. Connecting and Reconnecting
 * share the orange dot, while Disconnected and any unlisted state share grey.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.SignalR.Client;
using Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring
{
    public partial class MonitoringConnectionBadge : ComponentBase, IDisposable
    {
        [Inject]
        private IMonitoringManager MonitoringManager { get; set; } = default!;

        /// <summary>
        /// The state of the monitoring hub connection; any state not listed falls back to grey, the same as
        /// Disconnected.
        /// </summary>
        private string ConnectionDotClass => MonitoringManager.ConnectionState switch
        {
            HubConnectionState.Connected => "conn-dot-green",
            HubConnectionState.Reconnecting => "conn-dot-orange",
            HubConnectionState.Disconnected => "conn-dot-grey",
            HubConnectionState.Connecting => "conn-dot-orange",
            _ => "conn-dot-grey",
        };

        /// <summary>
        /// Unlike the dot, an unlisted state reads "Unknown" here rather than matching
        /// "Disconnected".
        /// </summary>
        private string ConnectionLabel => MonitoringManager.ConnectionState switch
        {
            HubConnectionState.Connected => "Connected",
            HubConnectionState.Reconnecting => "Reconnecting\u2026",
            HubConnectionState.Disconnected => "Disconnected",
            HubConnectionState.Connecting => "Connecting\u2026",
            _ => "Unknown",
        };
    }
}
