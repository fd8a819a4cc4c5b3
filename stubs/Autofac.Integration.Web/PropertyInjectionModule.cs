// Stands in for Autofac.Web's property injection module (package not served): before a request's handler runs, its
// unset public properties are filled from the request lifetime; a page's user controls are filled once its control
// tree is initialised (InitComplete), before Load.
using System;
using System.Web;
using System.Web.UI;

namespace Autofac.Integration.Web
{
    public class PropertyInjectionModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            context.PreRequestHandlerExecute += OnPreRequestHandlerExecute;
        }

        public void Dispose()
        {
        }

        private static void OnPreRequestHandlerExecute(object sender, EventArgs e)
        {
            HttpApplication application = (HttpApplication)sender;
            IHttpHandler handler = application.Context.CurrentHandler;
            if (!(application is IContainerProviderAccessor accessor) || handler == null)
                return;
            ILifetimeScope scope = accessor.ContainerProvider.RequestLifetime;
            scope.InjectUnsetProperties(handler);
            if (handler is Page page)
                page.InitComplete += (s, args) => InjectUserControls(scope, page);
        }

        private static void InjectUserControls(ILifetimeScope scope, Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is UserControl)
                    scope.InjectUnsetProperties(control);
                InjectUserControls(scope, control);
            }
        }
    }
}
