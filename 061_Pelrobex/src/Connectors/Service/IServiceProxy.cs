/*
 * Opens a presenter client, judges from an exception whether a restart is needed, and reconnects.
 */
using System;

namespace Pelrobex.Connectors.Service
{
  public interface IServiceProxy
  {
    IConnectorMetaPresenter OpenClient();
    bool ShouldRestart(Exception ex);
    IConnectorMetaPresenter TryRestartConnection();    
  }
}
