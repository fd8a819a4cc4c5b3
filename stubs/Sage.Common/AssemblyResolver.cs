// Stand-in for Sage 200's Sage.Common.Utilities.AssemblyResolver (the Sage 200 SDK is a host these machines lack): the
// SDK's resolver finds its assemblies in the Sage 200 client folder; the stand-in assemblies sit beside the connector,
// so the one resolver has nothing more to find.
namespace Sage.Common.Utilities
{
    public class AssemblyResolver
    {
        private static readonly AssemblyResolver Resolver = new AssemblyResolver();

        public static AssemblyResolver GetResolver() => Resolver;
    }
}
