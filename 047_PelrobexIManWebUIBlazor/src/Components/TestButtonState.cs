/*
 * States of a test button, from not started to success or failure.
 */
using Newtonsoft.Json;

namespace Pelrobex.IManWebUI.Blazor.Components;

public enum TestButtonState
{
    NotStarted,
    InProgress,
    Success,
    Failure,
}
