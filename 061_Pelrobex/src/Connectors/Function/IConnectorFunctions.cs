/*
 * The contract a connector function object implements: its instancing mode, and initialisation
 * with a system connector's settings.
 */
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Function
{
  public enum ConnectorFunctionInstancing
  {
    Single,
    OncePerSystemConnector,
  }

  public interface IConnectorFunctions
  {
    ConnectorFunctionInstancing ConnectorFunctionInstancing { get; }
    void Initialise(SystemConnectorDTO system);
  }
}
