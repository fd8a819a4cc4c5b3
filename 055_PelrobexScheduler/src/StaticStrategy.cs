using Autofac.Multitenant;

namespace Pelrobex.Scheduler
{
	internal class StaticStrategy : ITenantIdentificationStrategy
	{
		public bool TryIdentifyTenant(out object tenantId)
		{
			// Always reports tenant 1, so every scope resolves as the one tenant.
			tenantId = 1;
			return true;
		}
	}
}
