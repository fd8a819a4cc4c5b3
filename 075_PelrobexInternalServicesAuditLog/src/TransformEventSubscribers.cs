using System.Collections.Generic;

namespace Pelrobex.InternalServices.AuditLog.Client;

/// <summary>
/// A named set type, so one collection of transform event subscribers can be shared by clients
/// as a dependency.
/// </summary>
public class TransformEventSubscribers : HashSet<ITransformEventSubscriber>
{
}
