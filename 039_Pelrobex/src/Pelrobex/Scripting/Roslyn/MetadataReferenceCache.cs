using System;
using System.Collections.Concurrent;
using System.IO;
using Microsoft.CodeAnalysis;

namespace Pelrobex.Scripting.Roslyn;

/// <summary>
/// Process-wide cache of <see cref="MetadataReference"/> objects keyed by assembly path (and,
/// implicitly, the file's last-write timestamp). Materialising a Roslyn <see cref="PortableExecutableReference"/>
/// from a file is cheap relative to per-script-run compiles, but each compile would otherwise do
/// it again; caching the reference saves the file open + PE header parse on every script run.
/// </summary>
/// <remarks>
/// The cache validates the file's last-write timestamp + length on every get, so adding or rebuilding
/// an assembly between runs invalidates the entry without explicit cache management. Cached references
/// are immutable and safe to share across compilations and threads.
/// </remarks>
public static class MetadataReferenceCache
{
    private sealed class Entry
    {
        public long Length;
        public DateTime LastWriteTimeUtc;
        public MetadataReference Reference = null!;
    }

    /// <summary>
    /// Keys compare case-insensitively, so paths differing only in letter case share one entry.
    /// </summary>
    private static readonly ConcurrentDictionary<string, Entry> _entries
        = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Returns a <see cref="MetadataReference"/> for <paramref name="assemblyPath"/>, materialising and caching
    /// it the first time the path is requested (or whenever the file's length/last-write-time changes).
    /// </summary>
    public static MetadataReference Get(string assemblyPath)
    {
        // FileInfo.Length throws FileNotFoundException if the file is missing, so nothing is
        // cached for an absent path.
        var fileInfo = new FileInfo(assemblyPath);
        var length = fileInfo.Length;
        var lastWrite = fileInfo.LastWriteTimeUtc;

        // A hit needs both length and last-write time to match; a rebuild that keeps the same size
        // still gets a new timestamp, and a copy that keeps the timestamp usually changes size.
        if (_entries.TryGetValue(assemblyPath, out var entry) && entry.Length == length && entry.LastWriteTimeUtc == lastWrite)
        {
            return entry.Reference;
        }

        var newEntry = new Entry
        {
            Length = length,
            LastWriteTimeUtc = lastWrite,
            Reference = MetadataReference.CreateFromFile(assemblyPath)
        };

        // Indexer assignment, not TryAdd, so a stale entry is overwritten; two threads racing on
        // the same path may each build a reference, and the last write wins.
        _entries[assemblyPath] = newEntry;
        return newEntry.Reference;
    }

    /// <summary>Drops every cached reference. Useful in tests or when the script set changes substantially.</summary>
    public static void Clear() => _entries.Clear();
}
