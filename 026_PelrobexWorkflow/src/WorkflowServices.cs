using System.Web;
using Autofac;
using Autofac.Integration.Web;
using Pelrobex.Utils.Services;

namespace Pelrobex.Workflow
{
    /// <summary>
    /// The services the workflow actions (and the site's workflow pages) call the engine with: resolved from the site's container
    /// for the current request, as the site's own pages and handlers resolve them.
    /// </summary>
    public static class WorkflowServices
    {
        public static T Resolve<T>()
        {
            return ((IContainerProviderAccessor)HttpContext.Current.ApplicationInstance).ContainerProvider.RequestLifetime.Resolve<T>();
        }

        public static ConfigurationServices ConfigurationServices
        {
            get { return Resolve<ConfigurationServices>(); }
        }
    }
}
