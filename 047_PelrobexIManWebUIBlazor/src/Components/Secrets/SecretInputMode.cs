/*
 * The display states a secret input field can be in.
 */
using Syncfusion.Blazor.Buttons;

namespace Pelrobex.IManWebUI.Blazor.Components.Secrets;

public enum SecretInputMode
{
    Plain,
    Masked,
    Revealed,
    Replacing,
}
