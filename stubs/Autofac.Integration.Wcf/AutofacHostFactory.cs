// Stands in for Autofac.Wcf's AutofacHostFactory (package not served): the container that the site's WCF service
// hosts resolve their services from.
using System.ServiceModel.Activation;

namespace Autofac.Integration.Wcf
{
    public abstract class AutofacHostFactory : ServiceHostFactory
    {
        public static IContainer Container { get; set; }
    }
}
