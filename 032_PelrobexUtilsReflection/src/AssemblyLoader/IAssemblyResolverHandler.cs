/*
 * Contract for callbacks that resolve a requested assembly name within a given load context.
 */
using System.Reflection;
using System.Runtime.Loader;

namespace Pelrobex.Utils.Reflection.AssemblyLoader
{
    public interface IAssemblyResolverHandler
    {
        Assembly AssemblyResolveEventHandler(AssemblyLoadContext loadContext, AssemblyName assemblyName);
    }
}
