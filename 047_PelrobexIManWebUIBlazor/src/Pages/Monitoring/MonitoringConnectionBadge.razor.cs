using System;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring
{
    public partial class MonitoringConnectionBadge : ComponentBase, IDisposable
    {
        [Inject]
        private IMonitoringManager MonitoringManager { get; set; } = default!;

        /// <summary>
        /// Any status not listed falls back to grey, the same as Disconnected.
        /// </summary>
        private string ConnectionDotClass => MonitoringManager.ConnectionStatus switch
        {
            MonitoringConnectionStatus.Connected => "conn-dot-green",
            MonitoringConnectionStatus.Reconnecting => "conn-dot-orange",
            MonitoringConnectionStatus.Disconnected => "conn-dot-grey",
            MonitoringConnectionStatus.Error => "conn-dot-red",
            _ => "conn-dot-grey",
        };

        /// <summary>
        /// Unlisted statuses show "Unknown". Reconnecting ends with an ellipsis character.
        /// </summary>
        private string ConnectionLabel => MonitoringManager.ConnectionStatus switch
        {
            MonitoringConnectionStatus.Connected => "Connected",
            MonitoringConnectionStatus.Reconnecting => "Reconnecting\u2026",
            MonitoringConnectionStatus.Disconnected => "Disconnected",
            MonitoringConnectionStatus.Error => "Error",
            _ => "Unknown",
        };
    }
}
