using System;
using System.IO;
using System.Reflection;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.Sage50
{
    /// <summary>
    /// Handles Assembly Resolution issues. 
    /// </summary>
    class AssemblyResolver
    {

        private const string ASSEMBLY = "interop.sage50.2019.dll";
        private static Assembly _sageInteropAssembly;


        /// <summary>
        /// Sage Interop assembly has to be manually loaded from resource file.
        /// </summary>
        public static void Initialise()
        {
            // Each call adds another handler. The cached assembly keeps repeated handlers from
            // loading it twice.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        /// <summary>
        /// Checks that call is for Sage50 XML Connector Interop assembly. Attempts to load.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            //Proceed only if Sage 50 assembly requested.
            if (!args.Name.Contains("interop.sage50"))
                return null;

            //Sage interop assembly already created.
            if (_sageInteropAssembly != null)
                return _sageInteropAssembly;

            //Attempt to load sage interop assembly from the embedded resource.
            using (Stream s = ResourceHelper.GetEmbeddedResource(ASSEMBLY,
                typeof(AssemblyResolver).Assembly))
            {
                // Reads the whole embedded resource into memory, so its length must fit in an int.
                // A missing resource fails here.
                Byte[] buffer = new BinaryReader(s).ReadBytes((int)s.Length);
                // An assembly loaded from bytes has no file location, and the cache makes sure the
                // same instance is returned for every later request.
                _sageInteropAssembly = Assembly.Load(buffer);
                return _sageInteropAssembly;
            }

        }
    }
}
