/*
 * Keeps one process-wide hook on the current AppDomain's AssemblyResolve event and passes each
 * failed load to a static set of IAssemblyResolver objects, returning the first assembly any of
 * them finds. InitialiseAssemblyResolver attaches the hook and registers its resolvers only on the
 * first call; later calls return at once and their resolvers are not added. Shutdown detaches the
 * hook, empties the set and lets initialisation run again. All state is static and shared by every
 * caller in the domain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pelrobex.Data.Transform.InteropDotNetClient
{
    public class AssemblyResolver
    {
        private static readonly object _syncLock = new object();
        private static         bool   _isInitialised = false;

        /// <summary>
        /// Holds at most one resolver per concrete type; AddResolver enforces this through
        /// GetResolver, not through the set's own equality.
        /// </summary>
        private static HashSet<IAssemblyResolver> _resolvers = new HashSet<IAssemblyResolver>();

        public static void InitialiseAssemblyResolver(params IAssemblyResolver[] assemblyResolvers)
        {
            if (_isInitialised)
            {
                return;
            }

            AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolveEventHandler;

            foreach (var resolver in assemblyResolvers)
            {
                AddResolver(resolver);
            }

            _isInitialised = true;
        }

        public static void AddResolver(IAssemblyResolver resolver)
        {
            lock (_syncLock)
            { 
                // A second resolver of the same runtime type is ignored even if it was built with
                // other paths, so the first one stays in effect.
                if (GetResolver(resolver) == null)
                {
                    _resolvers.Add(resolver);
                }
            }
        }

        public static void RemoveResolver(IAssemblyResolver resolver)
        {
            lock (_syncLock)
            {
                _resolvers.Remove(resolver);
            }
        }

        public static void Shutdown()
        {
            if (!_isInitialised)
            {
                return;
            }

            AppDomain.CurrentDomain.AssemblyResolve -= AssemblyResolveEventHandler;

            lock (_syncLock)
            {
                _resolvers.Clear();
                _isInitialised = false;
            }
        }

        private static Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            // Resolvers are asked in the set's enumeration order; if all return null, the runtime
            // reports the load failure itself.
            foreach (var resolver in _resolvers)
            {
                var assembly = resolver.AssemblyResolveEventHandler(args);

                if (assembly != null)
                {
                    return assembly;
                }
            }

            return null;
        }

        private static object GetResolver(IAssemblyResolver resolver)
        {
            var resolverType = resolver.GetType();

            // Exact runtime type match, so a subclass of a registered resolver's type counts as a
            // different type.
            return _resolvers.FirstOrDefault(i => i.GetType() == resolverType);
        }
    }
}
