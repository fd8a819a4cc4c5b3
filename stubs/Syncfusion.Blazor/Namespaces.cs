// Stand-in for Syncfusion.Blazor: Syncfusion.Blazor.Grids.Internal, which 047 imports and uses no type of.
// A referenced assembly only shows a namespace that holds a type, so it holds this one.
namespace Syncfusion.Blazor.Grids.Internal
{
    internal static class NamespaceMarker
    {
    }
}
