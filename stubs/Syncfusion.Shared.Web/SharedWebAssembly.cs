// Stand-in for the Syncfusion shared web library: the assembly handle its callers resolve against.
using System.Reflection;

namespace Syncfusion
{
    /// <summary>Name and handle of this library, for assembly-resolve handlers.</summary>
    public class SharedWebAssembly
    {
        public static readonly Assembly Assembly = typeof(SharedWebAssembly).Assembly;
        public static readonly string Name = Assembly.GetName().Name;

        /// <summary>Resolves requests for this library's name to this assembly.</summary>
        public static Assembly AssemblyResolver(object sender, System.ResolveEventArgs e) => e.Name != null && e.Name.StartsWith(Name) ? Assembly : null;
    }
}
