using System;
using System.IO;
using Pelrobex.Utils.FileSystem.Model;

namespace Pelrobex.Utils.FileSystem.Aws
{
    /// <summary>
    /// Simple wrapper around an in-memory MemoryStream.  On dispose an optional callback
    /// can be invoked which can commit the data back to S3.  Extends
    /// <see cref="FileSystemStream"/> so that FileInfo implementations can return
    /// concrete stream instances without exposing AWS details.
    /// </summary>
    public class AwsFileStream : FileSystemStream
    {
        private readonly MemoryStream _inner;
        private readonly Action<MemoryStream> _onDispose;
        /// <summary>
        /// This flag ensures the callback runs at most once, even if Dispose is called repeatedly.
        /// </summary>
        private bool _disposed;

        public AwsFileStream(MemoryStream inner, string name, bool isAsync = false, Action<MemoryStream> onDispose = null)
            : base(inner, name, isAsync)
        {
            _inner = inner;
            _onDispose = onDispose;
        }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                // commit the buffered data to the backing MemoryStream.  If a
                // callback was provided (e.g. to upload the data back to S3)
                // invoke it with the underlying MemoryStream instance.
                _inner.Flush();
                // Read-only streams pass no callback, so disposing them sends nothing.
                if (_onDispose != null)
                {
                    try
                    {
                        // The callback receives the same MemoryStream that was written, and it
                        // runs before the base disposal.
                        _onDispose(_inner);
                    }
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
}
