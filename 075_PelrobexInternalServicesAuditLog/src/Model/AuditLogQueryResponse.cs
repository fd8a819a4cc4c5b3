using System;

namespace Pelrobex.InternalServices.AuditLog.Model;

/// <summary>
/// Reply to a started query: the id whose hub group receives its results.
/// </summary>
public class AuditLogQueryResponse
{
    public Guid QueryId { get; set; }
}
