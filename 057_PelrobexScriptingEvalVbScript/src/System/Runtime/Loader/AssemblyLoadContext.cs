using System.IO;
using System.Reflection;

namespace System.Runtime.Loader
{
    /// <summary>
    /// The part of .NET's AssemblyLoadContext that the translated engine uses, for the .NET Framework
    /// build, which has no load contexts: assemblies load into the application domain and can't be
    /// unloaded there, so Unload only lets go of the context.
    /// </summary>
    internal class AssemblyLoadContext
    {
        public AssemblyLoadContext(string name, bool isCollectible)
        {
        }

        public Assembly LoadFromStream(Stream assembly)
        {
            using (var bytes = new MemoryStream())
            {
                assembly.CopyTo(bytes);
                return Assembly.Load(bytes.ToArray());
            }
        }

        public void Unload()
        {
        }
    }
}
