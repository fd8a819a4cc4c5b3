// Stand-in for the Syncfusion grouping engine library: the assembly handle its callers resolve against.
using System.Reflection;

namespace Syncfusion
{
    /// <summary>Name and handle of this library, for assembly-resolve handlers.</summary>
    public class GroupingBaseAssembly
    {
        public static readonly Assembly Assembly = typeof(GroupingBaseAssembly).Assembly;
        public static readonly string Name = Assembly.GetName().Name;
    }
}
