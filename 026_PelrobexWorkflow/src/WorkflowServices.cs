using System.Web;
using Autofac;
using Autofac.Integration.Web;
using Pelrobex.Utils.Services;

namespace Pelrobex.Workflow
{
    /// <summary>
    /// The services the workflow actions call the engine with: resolved from the site's container
    /// for the current request, as the site's own pages and handlers resolve them.
    /// </summary>
    internal static class WorkflowServices
    {
        internal static T Resolve<T>()
        {
            return ((IContainerProviderAccessor)HttpContext.Current.ApplicationInstance).ContainerProvider.RequestLifetime.Resolve<T>();
        }

        internal static ConfigurationServices ConfigurationServices
        {
            get { return Resolve<ConfigurationServices>(); }
        }
    }
}
