namespace Pelrobex.InternalServices.AuditLog.Model;

/// <summary>
/// Kind of a transform event; the values are those the engine's events carry.
/// </summary>
public enum TransformEventKind
{
    TransformEnd = 0,
    RunStarted = 1,
    RunEnded = 2
}
