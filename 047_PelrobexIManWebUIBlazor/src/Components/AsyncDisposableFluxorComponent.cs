using System;
using System.Threading.Tasks;
using Fluxor.Blazor.Web.Components;

namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// A Fluxor component with asynchronous disposal: the renderer calls DisposeAsync, which runs
/// <see cref="DisposeAsyncCore"/> (for JS interop and other async clean-up) before the Fluxor state
/// subscriptions are released by <see cref="FluxorComponent.Dispose()"/>.
/// </summary>
public abstract class AsyncDisposableFluxorComponent : FluxorComponent, IAsyncDisposable
{
    public async ValueTask DisposeAsync()
    {
        await DisposeAsyncCore(true);
        Dispose();
        GC.SuppressFinalize(this);
    }

    protected virtual ValueTask DisposeAsyncCore(bool disposing)
    {
        return ValueTask.CompletedTask;
    }
}
