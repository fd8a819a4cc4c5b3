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

    public RunStore(int capacity)
    {
        _capacity = capacity;
        _byKey = new Dictionary<RunKey, RunBucket>();
        _byAge = new Queue<RunBucket>();
    }

    public bool TryGet(RunKey key, out RunBucket bucket) => _byKey.TryGetValue(key, out bucket);

    /// <summary>
    /// Adds a run; at capacity the oldest run is evicted and handed back so the caller can
    /// remove it from its group.
    /// </summary>
    public void Add(RunBucket bucket, out RunBucket evicted)
    {
        evicted = null;
        if (_byKey.Count >= _capacity && _byAge.Count > 0)
        {
            evicted = _byAge.Dequeue();
            _byKey.Remove(evicted.Key);
        }

        _byKey[bucket.Key] = bucket;
        _byAge.Enqueue(bucket);
    }
}
