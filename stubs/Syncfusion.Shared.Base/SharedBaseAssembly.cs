// Stand-in for the Syncfusion shared base library: the assembly handle its callers resolve against.
using System.Reflection;

namespace Syncfusion
{
    /// <summary>Name and handle of this library, for assembly-resolve handlers.</summary>
    public class SharedBaseAssembly
    {
        public static readonly Assembly Assembly = typeof(SharedBaseAssembly).Assembly;
        public static readonly string Name = Assembly.GetName().Name;
    }
}
