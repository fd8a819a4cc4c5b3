/*
 * Tracks one CancellationTokenSource per key in a concurrent dictionary, so a scheduled transform
 * run can be cancelled by key from elsewhere.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Pelrobex.InternalServices.DataService.Services
{
    public class TransformCancellationRegistry : ITransformCancellationRegistry
    {
    	private readonly ConcurrentDictionary<string, CancellationTokenSource> _sources = new();

    	public CancellationTokenSource Register(string key)
    	{
    		var cts = new CancellationTokenSource();
    		// A source already under this key is overwritten without being cancelled or disposed,
    		// so later Cancel calls reach only the newest one.
    		_sources[key] = cts;
    		return cts;
    	}

    	public bool Cancel(string key)
    	{
    		if (!_sources.TryGetValue(key, out var cts)) return false;
    		// Returns false if the source has already been disposed.
    		try { cts.Cancel(); return true; }
    		catch (ObjectDisposedException) { return false; }
    	}

    	public bool Remove(string key, CancellationTokenSource cancellationTokenSource)
    	{
    		// only removes the pair exactly if it matches, preventing that race
    		var removed = ((ICollection<KeyValuePair<string, CancellationTokenSource>>)_sources)
    			.Remove(new KeyValuePair<string, CancellationTokenSource>(key, cancellationTokenSource));
    		// The source is disposed only when this exact pair was removed; a source that was
    		// replaced is not disposed here.
    		if (removed) cancellationTokenSource.Dispose();
    		return removed;
    	}

    	public bool TryGet(string key, out CancellationTokenSource cancellationTokenSource)
    	{
    		return _sources.TryGetValue(key, out cancellationTokenSource!);
    	}
    }
}
