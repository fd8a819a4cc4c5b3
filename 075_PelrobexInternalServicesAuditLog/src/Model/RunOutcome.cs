namespace Pelrobex.InternalServices.AuditLog.Model;

/// <summary>
/// Outcome of a run as its events carry it; the values are those the engine sends. Zero is sent
/// while no outcome is set, that is while the run is still going.
/// </summary>
public enum RunOutcome
{
    Running = 0,
    Success = 1,
    NoData = 2,
    Failed = 3,
    Cancelled = 4
}
