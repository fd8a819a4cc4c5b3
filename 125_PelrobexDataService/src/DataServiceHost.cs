/*
 * Hosts a given IntManDataService singleton over net.tcp at the first base address, with instances
 * and inspectors supplied through IManDSContainer. It makes sure that instance's Shutdown runs at
 * most once when the host closes or is disposed.
 */
using System;
using System.ServiceModel;
using Pelrobex.Utils.WcfExtensions;
using Pelrobex.DataService.Model;


namespace Pelrobex.DataService
{
  public class DataServiceHost : ServiceHost, IDisposable
  {
    public DataServiceHost()
    {
    }

    public DataServiceHost(object singletonInstance, params Uri[] baseAddresses)
        : base(singletonInstance, baseAddresses)
    {
      AddServiceEndpoint(typeof(IIntManDataService), new DataServiceNetTcpBinding(), this.BaseAddresses[0]);
    }

    protected override void OnOpening()
    {
      Description.Behaviors.Add(new WCFServiceBehaviour<IntManDataService>(new IManDSContainer()));
      Description.Behaviors.Add(new ExceptionMarshallingBehavior());

      base.OnOpening();
    }

    protected override void OnClose(TimeSpan timeout)
    {
      CloseSession();
      base.OnClose(timeout);
    }

    /// <summary>
    /// The flag guards Shutdown: Dispose calls CloseSession and then Close, whose OnClose can call
    /// it again, so without the flag Shutdown could run twice.
    /// </summary>
    bool _hasClosed = false;
    private void CloseSession()
    {
      if (_hasClosed == false && SingletonInstance != null)
      {
        _hasClosed = true;
        (SingletonInstance as IntManDataService).Shutdown();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(Boolean disposing)
    {
      if (disposing)
      {
        CloseSession();
        Close();
      }
    }
  }
}
