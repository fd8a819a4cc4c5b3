namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// The user's decision for a <see cref="SchemaDrift"/>
/// </summary>
public enum SchemaDecision
{
    /// <summary>
    /// Carry the agreed additions into the open readers' working copies
    /// </summary>
    Apply,

    /// <summary>
    /// Leave every reader on the saved schema
    /// </summary>
    Skip,

    /// <summary>
    /// Mark the detected schema accepted without altering any column lists
    /// </summary>
    Acknowledge
}
