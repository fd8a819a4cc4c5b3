namespace Pelrobex.IManWebUI.Blazor.Components.Secrets;

public static class MaskedSecretGuard
{
    /// <summary>
    /// {0} is the name of the field to re-enter, since a masked stored value cannot be sent.
    /// </summary>
    private const string MESSAGE =
        "Enter the {0} again before authorising. The stored value is only shown masked and cannot be sent from this screen.";
}
