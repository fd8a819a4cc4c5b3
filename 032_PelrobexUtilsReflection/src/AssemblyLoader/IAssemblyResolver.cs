/*
 * Contract for loading an assembly from a simple name or file path.
 */
using System.Reflection;

namespace Pelrobex.Utils.Reflection.AssemblyLoader
{
    public interface IAssemblyResolver
    {
        Assembly LoadAssembly(string assemblyNameOrFile);
    }
}
