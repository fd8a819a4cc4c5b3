/*
 * Resets connector state by calling Evict on each registered evictor and then recycling the
 * assembly resolver factory. A single lock serialises concurrent Recycle calls.
 */
using System.Collections.Generic;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Reflection.AssemblyLoader;

namespace Pelrobex.Connectors.Runtime
{
    public class ConnectorLoadContextRecycler
    {
        #region Declarations
        private readonly IEnumerable<IConnectorEvictor> _evictors;
        private readonly IAssemblyResolverFactory _assemblyResolverFactory;

        private readonly object _syncLock = new object();
        #endregion

        public ConnectorLoadContextRecycler(IEnumerable<IConnectorEvictor> evictors, IAssemblyResolverFactory assemblyResolverFactory)
        {
            _evictors = evictors;
            _assemblyResolverFactory = assemblyResolverFactory;
        }

        public void Recycle()
        {
            lock (_syncLock)
            {
                foreach (var evictor in _evictors)
                    evictor.Evict();

                // This runs only after every evictor has finished, and an exception from any Evict
                // call skips it.
                _assemblyResolverFactory.Recycle();
            }
        }
    }
}
