using System.Threading.Tasks;

namespace Pelrobex.Connectors.Runtime
{
  /// <summary>
  /// Records the outcome of loading a connector assembly.
  /// </summary>
  public interface IConnectorLoadLogger
  {
    /// <summary>
    /// create a connector load log entry
    /// </summary>
    /// <param name="assembly">The assembly.</param>
    /// <param name="errorMessage">The error message.</param>
    Task LogConnectorLoad( string assembly, string errorMessage );
  }
}
