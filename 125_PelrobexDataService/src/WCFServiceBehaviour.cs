/*
 * Service behaviour that makes WCF obtain service objects of T and message inspectors from an
 * IContainer. When WCF applies dispatch behaviours, it sets itself as the instance provider on
 * each endpoint of every channel dispatcher and adds one inspector resolved for that endpoint. WCF
 * then calls GetInstance whenever it needs a service object and ReleaseInstance when it is done,
 * which disposes any IDisposable instance. Whether instances are new or shared is up to the
 * container.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using Pelrobex.Connectors.Service;

namespace Pelrobex.DataService
{
  public class WCFServiceBehaviour<T> : IServiceBehavior, IInstanceProvider
  {
    #region Fields

    private readonly IContainer container;

    #endregion Fields

    #region Constructors

    public WCFServiceBehaviour(IContainer container)
    {
      this.container = container;
    }

    #endregion Constructors

    #region IInstanceProvider Members

    /// <summary>
    /// Both overloads ignore the instance context and message and simply resolve T.
    /// </summary>
    public object GetInstance(InstanceContext instanceContext, Message message)
    {
      return this.container.Resolve<T>();
    }

    public object GetInstance(InstanceContext instanceContext)
    {
      return this.container.Resolve<T>();
    }

    public void ReleaseInstance(InstanceContext instanceContext, object instance)
    {
      var disposable = instance as IDisposable;
      if (disposable != null)
      {
        disposable.Dispose();
      }
    }

    #endregion IInstanceProvider Members

    #region IServiceBehavior Members

    public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
    {
    }

    public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
    {
      foreach (ChannelDispatcherBase dispatcherBase in serviceHostBase.ChannelDispatchers)
      {
        // ChannelDispatcherBase has no Endpoints collection, so only ChannelDispatcher entries are
        // configured.
        ChannelDispatcher dispatcher = dispatcherBase as ChannelDispatcher;
        if (dispatcher != null)
        {
          foreach (EndpointDispatcher endpoint in dispatcher.Endpoints)
          {
            endpoint.DispatchRuntime.InstanceProvider = this;
           //Add WCF message inspector to set the session into proper transaction contexts
            endpoint.DispatchRuntime.MessageInspectors.Add((IDispatchMessageInspector)this.container.Resolve<IDispatchMessageInspector>());
          }
        }
      }
    }

    public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
    {
    }

    #endregion IServiceBehavior Members
  }
}
