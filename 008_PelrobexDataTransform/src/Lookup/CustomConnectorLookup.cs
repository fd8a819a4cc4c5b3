/*
 * Runs a custom lookup through a system connector. It resolves the connector by id, loads that
 * connector's ICustomLookup through the supplied delegate, keyed by the connector's Assembly
 * value, and forwards the query to it. Loaded lookups are cached per key in a plain dictionary, so
 * each key is loaded once per instance of this class.
 */
using System.Collections.Generic;
using Pelrobex.Connectors;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Data.Transform.Lookup
{
    public class CustomConnectorLookup : ICustomConnectorLookup
    {
        private readonly ConnectorLookupLoadDelegate _connectorLookupLoadDelegate;
        private readonly SystemConnectorFactory _systemConnectorFactory;
        
        public CustomConnectorLookup(ConnectorLookupLoadDelegate connectorLookupLoadDelegate, 
                                    SystemConnectorFactory systemConnectorFactory)
        {
            _connectorLookupLoadDelegate = connectorLookupLoadDelegate;
            _systemConnectorFactory = systemConnectorFactory;
        }
        
        public string[] LookupInterop(string systemId, string[] @select, string @from, string @where, string @value,
                                      bool @required, Transaction transaction)
        {
            SystemConnectorDTO system = _systemConnectorFactory.GetSystemConnector(systemId);
            ICustomLookup customLookup = GetCustomLookup(system);

            // select is passed by ref, so the lookup may replace the array locally; the caller's
            // array reference is not changed.
            return customLookup.Lookup(system, ref select, from, @where, value, @required, transaction);
        }

        private ICustomLookup GetCustomLookup(SystemConnectorDTO system)
        {
            var key = system.Assembly;

            if (_connectorLookups.TryGetValue(key, out ICustomLookup lookup))
            {
                return lookup;
            }

            // On a cache miss the delegate loads the lookup, and the result is stored for later
            // calls.
            lookup = _connectorLookupLoadDelegate(key);
            _connectorLookups.Add(key, lookup);

            return lookup;
        }

        private Dictionary<string, ICustomLookup> _connectorLookups = new Dictionary<string, ICustomLookup>();
    }
}
