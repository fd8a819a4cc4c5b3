using System;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

/// <summary>
/// Identifies one workflow run: IntegrationId is the *who* (a queue, a fixed batch), InstanceId
/// is the *one-off instance* of that workflow. A queue processing ten messages at once is ten
/// different InstanceIds under the same IntegrationId.
/// </summary>
internal readonly partial struct RunKey : IEquatable<RunKey>
{
    /// <summary>
    /// Equality covers both parts: one InstanceId under two IntegrationIds makes two distinct runs.
    /// </summary>
    public RunKey(string integrationId, string instanceId)
    {
        IntegrationId = integrationId;
        InstanceId = instanceId;
    }

    public string IntegrationId { get; init; }
    public string InstanceId { get; init; }

    public bool Equals(RunKey other)
    {
        return string.Equals(IntegrationId, other.IntegrationId, StringComparison.Ordinal)
            && string.Equals(InstanceId, other.InstanceId, StringComparison.Ordinal);
    }

    public override bool Equals(object obj) => obj is RunKey other && Equals(other);

    public override int GetHashCode() => HashCode.Combine(IntegrationId, InstanceId);
}
