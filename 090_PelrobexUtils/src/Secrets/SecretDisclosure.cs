using System;
using System.Threading;

namespace Pelrobex.Utils.Secrets
{
    /// <summary>
    /// The one place that decides whether a decrypt call turns ciphertext back into credential material.
    ///
    /// Ambient rather than passed as a parameter: a caller opens a scope and every decrypt within it
    /// may disclose. Scopes nest. <c>AsyncLocal</c> so the scope also holds across asynchronous calls.
    /// </summary>
    public static class SecretDisclosure
    {
        /// <summary>
        /// Each asynchronous flow gets its own copy of this value. A Begin inside an awaited child
        /// flow does not raise the depth seen by its caller.
        /// </summary>
        private static readonly AsyncLocal<int> _depth = new AsyncLocal<int>();

        public static bool IsActive { get { return _depth.Value > 0; } }

        /// <summary>
        /// Opens a disclosure scope; disposing the returned object closes it.
        /// </summary>
        public static IDisposable Begin()
        {
            // This only counts nesting depth, so an inner scope closing does not end an outer one.
            // For example, two Begin calls give a depth of 2, and IsActive stays true until both
            // are disposed.
            _depth.Value = _depth.Value + 1;
            return new Scope();
        }

        private sealed class Scope : IDisposable
        {
            private bool _disposed;

            public void Dispose()
            {
                // Disposing the same scope twice must decrement only once, or a second Dispose
                // would close an enclosing scope.
                if (_disposed) return;
                _disposed = true;
                // Clamping at zero keeps the depth from going negative. A negative depth would
                // leave later Begin calls inactive.
                _depth.Value = Math.Max(0, _depth.Value - 1);
            }
        }
    }
}
