using System;

namespace Pelrobex.Data.Model.Integration;

/// <summary>
/// Paused state for Integrations. Must include IntegrationId, as
/// used by IntegrationScheduler. 
/// </summary>
[Serializable]
public class IntegrationScheduleStateDto
{
    /// <summary>
    /// The scheduler needs IntegrationId to match this state to its integration.
    /// </summary>
    public string IntegrationId { get; set; }
    /// <summary>
    /// Not paused unless set.
    /// </summary>
    public bool IsPaused { get; set; } = false;
}
