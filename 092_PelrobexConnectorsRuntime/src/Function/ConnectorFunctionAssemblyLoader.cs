/*
 * Loads a connector-functions addin from the addin directory and returns an instance of the first
 * exported type that implements IConnectorFunctions. If the assembly fails to load, or it has no
 * such type, the result is a ConnectorFunctionException.
 */
using System;
using System.Reflection;
using Pelrobex.Connectors;
using Pelrobex.Connectors.Function;
using Pelrobex.Resources;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Services;

namespace Pelrobex.Connectors.Runtime.Function
{
    internal class ConnectorFunctionAssemblyLoader
    {
        public static IConnectorFunctions LoadAddin(string assembly, ConfigurationServices configurationServices)
        {
            // ".dll" is added only when it is missing. The check is case-sensitive, so "Calc.DLL"
            // becomes "Calc.DLL.dll".
            assembly += (assembly.EndsWith(".dll")) ? string.Empty : ".dll" ;
            var asm = GetAssembly(configurationServices.FileSystem.Path.Combine(configurationServices.ConfigurationProvider.AddinDirectory, assembly), configurationServices);

            if (asm != null)
            {
                // When several exported types implement the interface, only the first one
                // enumerated is loaded.
                foreach (var exportedType in asm.GetExportedTypes())
                {
                    if (ObjectLoaderProvider.IsAssignable<IConnectorFunctions>(exportedType))
                    {
                        var objectLoaderProvider = new ObjectLoaderProvider(configurationServices);
                        return objectLoaderProvider.LoadObject<IConnectorFunctions>( asm, exportedType.FullName );
                    }
                }
            }

            // Reached when the assembly is null or no exported type matches. The message uses the
            // name with its suffix.
            throw new ConnectorFunctionException(String.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, assembly, nameof( IConnectorFunctions )));
        }

        private static Assembly GetAssembly(string path, ConfigurationServices configurationServices)
        {
            try
            {
                return new ObjectLoaderProvider(configurationServices).LoadAssemblyDefaultContext(path);
            }
            catch (Exception ex)
            {
                // Any load failure is wrapped with only its message. The original exception is not
                // attached as the inner exception.
                throw new ConnectorFunctionException(String.Format(ConnectorRuntimeRsrc.CONNECTOR_FUN_CANNOT_LOAD, ex.Message ));
            }
        }
    }
}
