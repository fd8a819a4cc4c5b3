namespace Pelrobex.Resources;

using System.ComponentModel;

/// <summary>
/// Explicit 1 to 12; a member's position in the list does not set its number. Posted, Cancelled and
/// InMatchingProcess are the states the workflow actions (026) route documents and requests through.
/// </summary>
[TypeConverter(typeof(LocalisedEnumConverter))]
public enum WorkflowDocumentStatus
{
    Saved = 1,
    Open = 2,
    Outstanding = 3,
    Pending = 4,
    Closed = 5,
    Approved = 6,
    Rejected = 7,
    Deleted = 8,
    AwaitingReview = 9,
    Posted = 10,
    Cancelled = 11,
    InMatchingProcess = 12
}
