// Stand-in for the Syncfusion core library: the assembly handle its callers resolve against.
using System.Reflection;

namespace Syncfusion
{
    /// <summary>Name and handle of this library, for assembly-resolve handlers.</summary>
    public class CoreAssembly
    {
        public static readonly Assembly Assembly = typeof(CoreAssembly).GetTypeInfo().Assembly;
        public static readonly string Name = Assembly.GetName().Name;
    }
}
