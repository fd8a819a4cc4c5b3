using Autofac;
using Autofac.Multitenant;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.Messaging.Model;

namespace Pelrobex.Scheduler
{
	internal static class AutofacTenancyRegistrationExtensions
	{
		/// <summary>
		/// Local connections for single tenant mode.
		/// Uses <see cref="SchedulerSystemTenant.Provider"/> as the tenant provider.
		/// </summary>
		/// <param name="containerBuilder"></param>
		/// <returns>container builder</returns>
		public static ContainerBuilder RegisterSingleTenancy(this ContainerBuilder containerBuilder)
		{
			// StaticStrategy maps every caller to tenant 1, so multitenant lookups always resolve
			// the single tenant.
			containerBuilder.RegisterType<StaticStrategy>().As<ITenantIdentificationStrategy>().InstancePerLifetimeScope();
			containerBuilder.RegisterInstance(SchedulerSystemTenant.Provider).As<ITenantProvider>();
			// Callers may also register this proxy themselves; Autofac resolves the last
			// registration of the service.
			containerBuilder.RegisterType<DurableNHibernateDbProxy>().As<IDurableDbProxy>().InstancePerLifetimeScope();

			return containerBuilder;
		}

		/// <summary>
		/// The host's one message queue factory, shared by everything the container builds.
		/// </summary>
		public static ContainerBuilder RegisterMessageQueueFactory(this ContainerBuilder containerBuilder, IMessageQueueFactory messageQueueFactory)
		{
			containerBuilder.RegisterInstance(messageQueueFactory).As<IMessageQueueFactory>();

			return containerBuilder;
		}
	}
}
