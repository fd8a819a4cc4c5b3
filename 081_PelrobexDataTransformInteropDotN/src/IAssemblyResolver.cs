/*
 * Contract for one lookup source: return the assembly for a failed load, or null to let the next
 * registered resolver try.
 */
using System;
using System.Reflection;

namespace Pelrobex.Data.Transform.InteropDotNetClient
{
    public interface IAssemblyResolver
    {
        Assembly AssemblyResolveEventHandler(ResolveEventArgs resolveArgs);
    }
}
