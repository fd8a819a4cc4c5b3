/*
 * Keeps the inputs and callbacks of the reader source editor, and the state of a source type
 * change that is waiting for confirmation. A new type is held as pending until the confirmation
 * dialog is answered. OnTypeChangeConfirmed then either makes the pending type the selected one
 * and raises ControllerTypeChanged, or puts the selector back to the controller's current type. In
 * both cases the pending type is cleared back to 0.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.Model.WriterSetup;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

public partial class ReaderSourceSection : ComponentBase
{
    private Pelrobex.IManWebUI.Blazor.Components.ConfirmDialog<string> _confirmDialog = default!;
    private int _selectedType;
    private int _observedType;
    /// <summary>
    /// The type picked but not yet confirmed; 0 means nothing is pending, since both branches of
    /// OnTypeChangeConfirmed reset it to 0.
    /// </summary>
    private int _pendingType;

    [Parameter] public string TransformHash { get; set; } = default!;

    [Parameter] public IOControllerDto Controller { get; set; } = default!;
    [Parameter] public bool Enabled { get; set; }

    [Parameter] public bool IsBinary { get; set; }

    [Parameter] public List<MergeFieldRecord>? Records { get; set; }
    [Parameter] public EventCallback<int> ControllerTypeChanged { get; set; }
    [Parameter] public EventCallback<Dictionary<string, string>> PropertiesChanged { get; set; }

    [Parameter] public EventCallback<bool> MonitorChanged { get; set; }

    [Parameter] public EventCallback ReadPositionResetToNow { get; set; }

    [Parameter] public EventCallback ReadPositionResetToZero { get; set; }

    /// <summary>
    /// Completes a pending source type change once the confirmation has been answered.
    /// </summary>
    private async Task OnTypeChangeConfirmed(bool confirmed)
    {
        if (!confirmed)
        {
            // Put the selector back to the controller's current type.
            _selectedType = Controller.Type;
            _pendingType = 0;
            return;
        }

        // The selection is updated before the parent's callback is awaited, so the selector
        // already shows the new type while the parent handles the change.
        _selectedType = _pendingType;
        await ControllerTypeChanged.InvokeAsync(_pendingType);
        // The pending value is cleared only after the callback returns, so it still holds the
        // chosen type while the parent runs.
        _pendingType = 0;
    }
}
