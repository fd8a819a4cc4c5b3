namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Request to hoist a reader record by a number of pivot levels.
/// </summary>
public class ReaderHoistRequest
{
    /// <summary>
    /// Identifies the record to hoist.
    /// </summary>
    public string RecordId { get; set; }

    /// <summary>
    /// Number of pivot levels to hoist the record by.
    /// </summary>
    public int PivotCount { get; set; }
}
