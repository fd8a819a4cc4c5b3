/*
 * Asks the Sage assembly resolver to initialise through GetResolver, tracing before and after the
 * call.
 */
using System.Reflection;

namespace Pelrobex.Connectors45.Sage200
{
	internal class AssemblyFinder2015
	{
		public static void FindCore200()
		{
			TraceWriter.WriteTrace("FindCore200 - Try Open Assembly Resolver");
            Sage.Common.Utilities.AssemblyResolver.GetResolver();
			
			TraceWriter.WriteTrace("FindCore200 - Success - Open Assembly Resolver");
		}
	}
}
