using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring.MonitoringManagers;

/// <summary>
/// A fixed-capacity lookup of the runs the manager knows about, keyed by <see cref="RunKey"/>
/// so incoming events can be attached to the right instance.
/// </summary>
internal class RunStore
{
    private readonly int _capacity;

    private readonly Dictionary<RunKey, RunBucket> _byKey;
    /// <summary>
    /// Insertion order, used to choose which run to evict when the count reaches _capacity.
    /// </summary>
    private readonly Queue<RunBucket> _byAge;

    public int Count => _byKey.Count;
}
