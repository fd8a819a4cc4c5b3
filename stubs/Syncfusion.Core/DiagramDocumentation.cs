// Stand-in for the Syncfusion documentation marker: excludes a type from the generated class reference.
using System;

namespace Syncfusion.Documentation
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class DocumentationExcludeAttribute : Attribute
    {
    }
}
