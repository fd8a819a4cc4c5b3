namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Request to add a reader record under a parent record.
/// </summary>
public class ReaderAddRecordRequest
{
    /// <summary>
    /// Identifies the record to add.
    /// </summary>
    public string RecordId { get; set; }

    /// <summary>
    /// Identifies the parent record the new record is added under.
    /// </summary>
    public string ParentRecordId { get; set; }
}
