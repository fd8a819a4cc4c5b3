/*
 * Hosts ConnectionTester over net.tcp at ConnectionTester.ServiceUri, ignoring the constructor's
 * serviceType and baseAddresses arguments. The constructor registers the NHibernate and
 * transform-controller services with thread-static sessions, adds ConnectionTester and builds the
 * Autofac container. OnOpening then installs WCFServiceBehaviour over a ConnectionTesterContainer
 * wrapping that container, plus exception marshalling.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Pelrobex.Utils.WcfExtensions;
using Pelrobex.Utils.OM;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Data.Transform;
using Autofac;

namespace Pelrobex.DataService
{
  public class ConnectionTesterServiceHost : ServiceHost
  {
    private ContainerBuilder _diBuilder = null;
    private Autofac.IContainer _diContainer = null;

    public ConnectionTesterServiceHost()
    {
    }

    public ConnectionTesterServiceHost(Type serviceType, params Uri[] baseAddresses) :
        base(typeof(ConnectionTester), new Uri[] { ConnectionTester.ServiceUri })
    {
      _diBuilder = new ContainerBuilder();

      var transformCoordinator = TransformCoordinatorRegisterer.RegisterTransformControllers(
        TransformCoordinatorRegisterer.RegisterNHibernate(_diBuilder, Pelrobex.Data.Repository.OM.SessionBuilderType.ThreadStatic),
        Pelrobex.Data.Repository.OM.SessionBuilderType.ThreadStatic);

      transformCoordinator.RegisterType<ConnectionTester>();

      _diContainer = _diBuilder.Build();

      AddServiceEndpoint(typeof(IConnectionTester), new DataServiceNetTcpBinding(), this.BaseAddresses[0]);
    }

    protected override void OnOpening()
    {
      SessionBuilderFactory.GetBuilder(SessionBuilderType.WcfContextual);

      this.Description.Behaviors.Add(new WCFServiceBehaviour<ConnectionTester>(new ConnectionTesterContainer(_diContainer)));
      this.Description.Behaviors.Add(new ExceptionMarshallingBehavior());

      // The behaviours are added before base.OnOpening so they are in the description when WCF
      // builds the dispatchers.
      base.OnOpening();
    }
  }
}
