/*
 * Resolver for the meta presenter host: it returns a new ConnectorMetaPresenter or a new
 * WCFMessageInspector on each call and throws InvalidOperationException for any other type.
 */
using System;
using System.ServiceModel.Dispatcher;
using Pelrobex.Connectors.Service;

namespace Pelrobex.DataService
{
  public class ConnectorMetaPresenterContainer : IContainer
  {
    public object Resolve<T>()
    {
      if (typeof(T) == typeof(ConnectorMetaPresenter))
      {
        return new ConnectorMetaPresenter();
      }

      if (typeof(T) == typeof(IDispatchMessageInspector))
      {
        return new WCFMessageInspector();
      }
      throw new InvalidOperationException("use a real container");
    }
  }
}
