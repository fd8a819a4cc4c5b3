using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Function
{
    /// <summary>
    /// Defines the interface to implement for defining dynamic driven execution of connector functions.
    /// </summary>
    public interface IConnectorFunctions
    {
        /// <summary>
        /// Defines the instancing of <see cref="IConnectorFunctions"> implementation</see>>
        /// </summary>
        ConnectorFunctionInstancing ConnectorFunctionInstancing { get; }


        /// <summary>
        /// Provides the implementation the system connector's settings.
        /// </summary>
        /// <param name="system">The system connector object</param>
        void Initialise(SystemConnectorDTO system);

    }
}
