using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.OneDrive;

/// <summary>
/// A <see cref="FileSystemStream"/> over an in-memory buffer. When disposed, an
/// optional callback is invoked with the buffered bytes, allowing the file to be uploaded to
/// OneDrive once the caller has finished writing.
/// </summary>
public class OneDriveFileStream : FileSystemStream
{
    readonly MemoryStream _inner;
    readonly Action<MemoryStream> _onDispose;
    bool _disposed;

    public OneDriveFileStream(MemoryStream inner, string name, bool isAsync = false,
                           Action<MemoryStream> onDispose = null)
        : base(inner, name, isAsync)
    {
        _inner = inner;
        _onDispose = onDispose;
    }

    /// <summary>
    /// The guard makes the callback run at most once, even if Dispose is called repeatedly.
    /// Finalizer-driven disposal never uploads.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (!_disposed && disposing)
        {
            _inner.Flush();
            if (_onDispose != null)
            {
                // Exceptions from the callback are rethrown after the stream is released, so a
                // failed upload reaches the caller.
                try { _onDispose(_inner); }
                catch
                {
                    _disposed = true;
                    base.Dispose(disposing);
                    throw;
                }
            }
            _disposed = true;
        }
        base.Dispose(disposing);
    }
}
