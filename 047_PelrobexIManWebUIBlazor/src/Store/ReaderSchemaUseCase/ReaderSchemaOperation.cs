namespace Pelrobex.IManWebUI.Blazor.Store.ReaderSchemaUseCase;

/// <summary>
/// Which schema-detection exchange is in flight, used to show the indicator and block input
/// </summary>
public enum ReaderSchemaOperation
{
    /// <summary>
    /// No exchange is in flight, so no indicator shows and input is not blocked.
    /// </summary>
    None,
    Detecting,
    Previewing,
    Applying,
    Acknowledging
}
