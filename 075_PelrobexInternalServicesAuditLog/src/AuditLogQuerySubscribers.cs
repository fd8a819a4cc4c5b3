using System.Collections.Generic;

namespace Pelrobex.InternalServices.AuditLog.Client;

/// <summary>
/// A named set type, so one collection of query subscribers can be supplied to the client as a
/// dependency.
/// </summary>
public class AuditLogQuerySubscribers : HashSet<IAuditLogQuerySubscriber>
{
}
