/*
 * Hosts ConnectorMetaPresenter over net.tcp at ServiceProxy.ServiceUri, ignoring the constructor's
 * type and address arguments. Before opening, it installs the container-backed instance provider
 * and exception marshalling. It also raises MaxItemsInObjectGraph to int.MaxValue on every
 * operation of its endpoint, so serialized results are not capped by the default item count.
 */
using System;
using System.ServiceModel;
using Pelrobex.Connectors.Service;
using Pelrobex.Utils.WcfExtensions;
using Pelrobex.Utils.OM;
using System.ServiceModel.Description;

namespace Pelrobex.DataService
{
  public class ConnectorMetaPresenterServiceHost : ServiceHost
  {
    public ConnectorMetaPresenterServiceHost()
    {
    }

    public ConnectorMetaPresenterServiceHost(Type serviceType, params Uri[] baseAddresses) :
        base(typeof(ConnectorMetaPresenter), new Uri[] { ServiceProxy.ServiceUri })
    {
      // 061's contract, the fuller copy (writer presenters, settings validation), which its ServiceProxy calls
      AddServiceEndpoint(typeof(Pelrobex.Connectors.Service.IConnectorMetaPresenter), new DataServiceNetTcpBinding(), this.BaseAddresses[0]);
    }

    protected override void OnOpening()
    {
      SessionBuilderFactory.GetBuilder(SessionBuilderType.WcfContextual);

      this.Description.Behaviors.Add(new WCFServiceBehaviour<ConnectorMetaPresenter>(new ConnectorMetaPresenterContainer()));
      this.Description.Behaviors.Add(new ExceptionMarshallingBehavior());

      // Endpoints[0] is the single endpoint added in the constructor.
      foreach (OperationDescription op in this.Description.Endpoints[0].Contract.Operations)
      {
        var dataContractBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>();

        // Mono's contract description holds no serializer behaviour yet (Windows adds it with the description)
        if (dataContractBehavior == null)
        {
          dataContractBehavior = new DataContractSerializerOperationBehavior(op);
          op.Behaviors.Add(dataContractBehavior);
        }

        dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
      }

      base.OnOpening();
    }
  }
}
