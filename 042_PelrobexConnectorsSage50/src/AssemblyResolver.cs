/*
 * Serves the Sage 50 interop assembly from a resource embedded in this assembly whenever the
 * runtime cannot resolve it. Initialise subscribes the handler. Requests for other names get null,
 * so normal probing continues for them. The first load is cached, so later requests return that
 * same Assembly instance.
 */
using System;
using System.IO;
using System.Reflection;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.Sage50
{
    internal class AssemblyResolver
    {
        private const string ASSEMBLY = "interop.sage50.2017.dll";
        private static Assembly _sageInteropAssembly;

        /// <summary>
        /// This must run before any code that uses interop types is compiled, so that the handler
        /// is in place when the load fails.
        /// </summary>
        public static void Initialise()
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (!args.Name.Contains("interop.sage50"))
            {
                return null;
            }
            if (_sageInteropAssembly != null)
            {
                return _sageInteropAssembly;
            }

            using (Stream resource = ResourceHelper.GetEmbeddedResource(ASSEMBLY, typeof(AssemblyResolver).Assembly))
            {
                _sageInteropAssembly = Assembly.Load(new BinaryReader(resource).ReadBytes((int)resource.Length));
                return _sageInteropAssembly;
            }
        }
    }
}
