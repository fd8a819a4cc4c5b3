namespace Pelrobex.Resources;

using System.ComponentModel;

/// <summary>
/// Explicit 1 to 9; a member's position in the list does not set its number.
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
    AwaitingReview = 9
}
