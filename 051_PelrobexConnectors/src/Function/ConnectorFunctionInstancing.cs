using System;

namespace Pelrobex.Connectors.Function
{
    /// <summary>
    /// Defines connector function instancing for <see cref="IConnectorFunctions"/>
    /// </summary>
    public enum ConnectorFunctionInstancing
    {
        /// <summary>
        /// The default and simplest form of instancing. Connector functions are invoked when needed. Functions can be called multiple times depending on user events, automation or other connector processes.
        /// </summary>
        Single = 0,
        /// <summary>
        /// Allow connectors to have a single instance of their functions per system connector. System connectors are objects users create within the Pelrobex platform based on connector modules
        /// managed by ConnectorHub.
        /// </summary>
        OncePerSystemConnector = 1

    }
}
