using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Pelrobex.Scripting.Eval.VbScript;

/// <summary>
/// Shared, bounded FIFO cache of compiled program-entry assemblies keyed by generated C# source
/// text.
/// </summary>
/// <remarks>
/// <para>
/// Bounded by entry count (<see cref="MaxEntries"/>), with FIFO eviction once the bound is
/// exceeded. Hit counting is <see cref="Interlocked"/>-based and lock-free.
/// </para>
/// </remarks>
public class CompiledAssemblyCache
{
    public const int DEFAULT_MAX_ENTRIES = 512;

    private readonly ConcurrentDictionary<string, byte[]> _assemblies = new(StringComparer.Ordinal);
    private readonly ConcurrentQueue<string> _insertionOrder = new();
    private long _hits;

    public CompiledAssemblyCache(int maxEntries)
    {
        if (maxEntries < 1)
        {
            throw new ArgumentOutOfRangeException(nameof(maxEntries));
        }
        MaxEntries = maxEntries;
    }

    public static readonly CompiledAssemblyCache Default = new(CompiledAssemblyCache.DEFAULT_MAX_ENTRIES);

    public int MaxEntries { get; }

    public int Count => _assemblies.Count;

    public long Hits => Interlocked.Read(ref _hits);

    public bool TryGet(string key, out byte[] assemblyBytes)
    {
        if (_assemblies.TryGetValue(key, out assemblyBytes))
        {
            Interlocked.Increment(ref _hits);
            return true;
        }
        return false;
    }

    public void Add(string key, byte[] assemblyBytes)
    {
        // A duplicate key keeps the first bytes and is never enqueued twice, so each key appears
        // in the queue at most once.
        if (!_assemblies.TryAdd(key, assemblyBytes))
            return;

        _insertionOrder.Enqueue(key);

        // Evicts oldest-inserted first, regardless of hits; with MaxEntries 2, adding A, B, C
        // removes A.
        while (_assemblies.Count > MaxEntries && _insertionOrder.TryDequeue(out string? oldest))
        {
            _assemblies.TryRemove(oldest, out _);
        }
    }

    public void Clear()
    {
        // Clearing the dictionary before draining the queue means a concurrent Add may leave a
        // queued key whose entry is gone; eviction then removes nothing for it.
        _assemblies.Clear();
        while (_insertionOrder.TryDequeue(out _))
        {
            // no-op
        }
    }
}
