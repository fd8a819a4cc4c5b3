using System;
using System.IO;
using System.Reflection;

using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Connectors.Function
{
	/// <summary>
	/// Loads a known assembly and searches for an implementation of IConnectorFunctions using Reflection.
	/// </summary>
	internal class ConnectorFunctionAssemblyLoader
	{
        /// <summary>
        /// Loads the specified addin.
        /// </summary>
        /// <param name="assembly">The assembly file name.</param>
        /// <returns></returns>
        /// <exception cref="Pelrobex.Connectors.Function.ConnectorFunctionException"></exception>
        public static IConnectorFunctions LoadAddin(string assembly)
        {
            // Appends ".dll" only when it is missing, so "Foo" and "Foo.dll" both resolve to the
            // same file in the addin directory.
            assembly += assembly.EndsWith(".dll") == true ? string.Empty : ".dll";
            Assembly asm = GetAssembly(Path.Combine(ConfigurationUtil.AddinDirectory, assembly));
			if (asm != null)
			{
				// Only the first exported type that implements IConnectorFunctions is loaded; any
				// later implementations in the same assembly are ignored.
				foreach (Type type in asm.GetExportedTypes())
				{
					if (ObjectLoader.IsAssignable<IConnectorFunctions>(type))
					{
						return ObjectLoader.LoadObject<IConnectorFunctions>(asm, type.FullName);
					}
				}
            }
            // Reached when the assembly came back null and when no exported type implements the
            // interface.
            throw new ConnectorFunctionException(string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, assembly, "IConnectorFunctions"));
        }

		// helper methods
		private static Assembly GetAssembly(string path)
		{
			try
			{
                return ObjectLoader.LoadAssemblyExact(path);
			}
			catch (Exception ex)
			{
				// Every load failure is rewrapped as ConnectorFunctionException; only the message
				// of the original error carries over.
				throw new ConnectorFunctionException(string.Format(ConnectorsRsrc.CONNECTOR_FUN_CANNOT_LOAD, ex.Message));
			}
		}
	}
}
