/*
 * Applies the ServiceData credential steps to the service named by SVC_SCHEDULER_NAME.
 */
using Pelrobex.Resources;

namespace Pelrobex.Utils.Configuration
{
	internal class ServiceScheduler : ServiceData
	{
		protected override string ServiceName { get { return GlobalResources.SVC_SCHEDULER_NAME; } }
	}
}
