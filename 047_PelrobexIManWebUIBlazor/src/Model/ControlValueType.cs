/*
 * Selects a control's minimum, maximum or current value.
 */
namespace Pelrobex.IManWebUI.Blazor.Model;

public enum ControlValueType
{
    Minimum,
    Maximum,
    Value
}
