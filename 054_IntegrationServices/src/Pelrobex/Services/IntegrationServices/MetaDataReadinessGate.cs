using Pelrobex.InternalServices.ServiceDefaults;

namespace Pelrobex.Services.IntegrationServices;

/// <summary>
/// Host-level readiness signal for MetaData.
/// </summary>
public sealed class MetaDataReadinessGate : ReadinessGate
{
}
