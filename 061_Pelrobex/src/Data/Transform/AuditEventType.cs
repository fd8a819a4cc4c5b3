namespace Pelrobex.Data.Transform;

/// <summary>
/// Enumerates the list of supported audit types.
/// </summary>
public enum AuditEventType
{
    /// <summary>
    /// Errors.
    /// </summary>
    eEventError = 1,
    /// <summary>
    /// Warnings.
    /// </summary>
    eEventWarning = 2,
    /// <summary>
    /// Display the name of transformation as is being executed.
    /// </summary>
    eEventOnProcess = 3,
    /// <summary>
    /// Display the name of transformation when it is inserting a record.
    /// </summary>
    eEventOnInsert = 4,
    /// <summary>
    /// Display the name of transformation when it is updating a record.
    /// </summary>
    eEventOnUpdate = 5,
    /// <summary>
    /// Display the name of transformation when it is deleting a record.
    /// </summary>
    eEventOnDelete = 6,
    /// <summary>
    /// Display the name of transformation when it is completed.
    /// </summary>
    eEventTransformComplete = 7
}
