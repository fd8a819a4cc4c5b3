using System;
using System.IO;

namespace Pelrobex.Utils.FileSystem.Cloud;

using Model;

/// <summary>
/// File Stream to support cloud blob storage, caching byte arrray data and pushing it up to blob on close.
/// </summary>
/// <seealso cref="Pelrobex.Utils.FileSystem.Model.FileSystemStream" />
public class CloudFileStream : FileSystemStream
{
    private readonly MemoryStream _inner;      // local buffer
    private readonly Action<MemoryStream>? _onDispose;  // callback to upload
    private bool _disposed;

    public CloudFileStream(MemoryStream inner,
                           string       name,
                           bool         isAsync  = false,
                           Action<MemoryStream>? onDispose = null)
        : base(inner, name, isAsync)
    {
        _inner     = inner;
        _onDispose = onDispose;
    }

    protected override void Dispose(bool disposing)
    {
        // Guarded so a second Dispose does not upload again.
        if (!_disposed & disposing)
        {
            _inner.Flush();
            if (_onDispose != null)
            {
                // Upload failures propagate to the caller, so a failed write is not silent.
                _onDispose(_inner);
            }
            // Marked disposed only after the upload succeeds, so a failed upload can be retried.
            _disposed = true;
        }
        base.Dispose(disposing);
    }
}
