/*
 * Tracks one CancellationTokenSource per string key. Entries can be created, cancelled, removed
 * and looked up by that key.
 */
using System.Threading;

namespace Pelrobex.InternalServices.DataService.Services;

public interface ITransformCancellationRegistry
{
    CancellationTokenSource Register(string key);
    bool Cancel(string key);
    bool Remove(string key, CancellationTokenSource cancellationTokenSource);
    bool TryGet(string key, out CancellationTokenSource? cancellationTokenSource);
}
