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
      AddServiceEndpoint(typeof(IConnectorMetaPresenter), new DataServiceNetTcpBinding(), this.BaseAddresses[0]);
    }

    protected override void OnOpening()
    {
      SessionBuilderFactory.GetBuilder(SessionBuilderType.WcfContextual);

      this.Description.Behaviors.Add(new WCFServiceBehaviour<ConnectorMetaPresenter>(new ConnectorMetaPresenterContainer()));
      this.Description.Behaviors.Add(new ExceptionMarshallingBehavior());

      foreach (OperationDescription op in this.Description.Endpoints[0].Contract.Operations)
      {
        var dataContractBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;

        dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
      }

      base.OnOpening();
    }
  }
}
