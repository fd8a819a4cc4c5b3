// Stand-in for the Syncfusion Windows Forms grid library: the assembly handle its callers resolve against.
using System.Reflection;

namespace Syncfusion
{
    /// <summary>Name and handle of this library, for assembly-resolve handlers.</summary>
    public class GridWindowsAssembly
    {
        public static readonly Assembly Assembly = typeof(GridWindowsAssembly).Assembly;
        public static readonly string Name = Assembly.GetName().Name;
    }
}
