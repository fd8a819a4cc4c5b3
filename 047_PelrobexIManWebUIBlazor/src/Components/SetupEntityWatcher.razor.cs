using Fluxor;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Store.SetupEntityUseCase;
using System;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// Headless component — subscribes to <see cref="SetupEntityChangedAction"/> for the given
/// <see cref="Entity"/> and invokes the configured callbacks when a matching action is dispatched.
///
/// Firing is two-phase: the generic <see cref="Changed"/> callback fires with no args;
/// then <see cref="ChangedId"/> fires with the dispatched EntityId.
/// </summary>
public partial class SetupEntityWatcher : ComponentBase, IDisposable
{
    private bool _subscribed;

    [Inject] private IActionSubscriber ActionSubscriber { get; set; } = default!;


    [Parameter] public SetupEntity Entity { get; set; }
    [Parameter] public EventCallback Changed { get; set; }

    [Parameter] public EventCallback<string?> ChangedId { get; set; }


    #region Private methods

    /// <summary>
    /// Changed is awaited before ChangedId, so a handler on the first finishes before the second
    /// sees the id.
    /// </summary>
    private async Task OnSetupEntityChanged(SetupEntityChangedAction action)
    {
        await Changed.InvokeAsync();
        // The id is passed on as dispatched and may be null.
        await ChangedId.InvokeAsync(action.EntityId);
    }

    #endregion
}
