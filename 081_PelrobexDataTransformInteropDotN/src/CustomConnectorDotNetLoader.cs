/*
 * Loads connector add-in assemblies by file path and creates objects from their exported types by
 * reflection, turning load problems into CustomConnectorLoadException. LoadTransformProcess
 * installs the default resolver; LoadConnectorObject then finds the first exported type in
 * addinPath assignable to the wanted interface and constructs it with the given arguments.
 * GetExtender scans a connector file the same way for a meta extender. Files are loaded by exact
 * path and kept in a static cache keyed by that path, so each path string is loaded once per
 * process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Data.Transform.InteropThunk;

namespace Pelrobex.Data.Transform.InteropDotNetClient
{
    public class CustomConnectorDotNetLoader
    {
        /// <summary>
        /// Keyed by the path string exactly as passed to GetAssembly; entries are never removed.
        /// </summary>
        static Dictionary<string, Assembly> _assemblyCache = new Dictionary<string, Assembly>();

        public static IDotNetTransformProcess LoadTransformProcess(string assemblyName, string addinPath, string assemblyLoadPath,
            PropertyBagInterop propertyBag, SystemConnectorDTO systemConnector, bool testMode, eTransformErrorAction errAction, eERPUpdateOperation updateOperation)
        {
            // If the global resolver is already initialised, this instance is discarded and the
            // paths from the first initialisation stay in effect.
            var resolver = new DefaultAssemblyResolver(addinPath, assemblyLoadPath);
            AssemblyResolver.InitialiseAssemblyResolver(resolver);

            // Order must match a constructor of the connector type: property bag, system
            // connector, test mode, error action, update operation.
            var parameters = new object[] { propertyBag, systemConnector, testMode, errAction, updateOperation };
            return LoadConnectorObject<IDotNetTransformProcess>(assemblyName, addinPath, assemblyLoadPath, parameters);
        }

        public static Type LoadTypeFromConnectorAssembly<T>(string assemblyName, string addinPath)
        {
            // Case-sensitive check, e.g. "Foo.Connectors" becomes "Foo.Connectors.dll".
            if (!assemblyName.EndsWith(".dll"))
            {
                assemblyName = assemblyName + ".dll";
            }

            string assemblyPath = string.Empty;

            if (string.IsNullOrEmpty(assemblyPath))
            {
                // The file is always looked for directly in addinPath.
                assemblyPath = Path.Combine(addinPath, assemblyName);
            }

            // A missing file throws before any load is attempted, naming the file and the folder.
            ExceptionExtensions.Check<CustomConnectorLoadException>(File.Exists(assemblyPath), string.Format(ConnectorsRsrc.CONNECTOR_DOES_NOT_EXIST,
                                                        assemblyName,
                                                        addinPath));

            var assembly = GetAssembly(assemblyPath);

            // Returns the first exported public type T is assignable from, in the order
            // GetExportedTypes yields them; for an interface T that is the first implementing
            // type.
            foreach (var exportedType in assembly.GetExportedTypes())
            {
                if (typeof(T).IsInterface)
                {
                    if (typeof(T).IsAssignableFrom(exportedType))
                    {
                        return exportedType;
                    }
                }

                if (typeof(T).IsAssignableFrom(exportedType))
                {
                    return exportedType;
                }
            }

            // Reached when no exported type matches T.
            throw new CustomConnectorLoadException(string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED,
                                                                    assembly,
                                                                    typeof(T).Name));
        }

        /// <summary>
        /// Creates an instance of every exported type assignable to IDotNetCustomMetaExtender and
        /// keeps the last one created, in export order.
        /// </summary>
        public static IDotNetCustomMetaExtender GetExtender(string connectorPath, bool isReader)
        {
            IDotNetCustomMetaExtender metaExtender = null;
            try
            {
                var assembly = GetAssembly(connectorPath);

                foreach (var exportedType in assembly.GetExportedTypes())
                {
                    if (ObjectLoader.IsAssignable<IDotNetCustomMetaExtender>(exportedType) & isReader && ObjectLoader.IsAssignable<ICustomReader>(exportedType))
                    {
                        metaExtender = GetObject<IDotNetCustomMetaExtender>(assembly, exportedType.FullName);
                    }
                    else if (ObjectLoader.IsAssignable<IDotNetCustomMetaExtender>(exportedType))
                    {
                        metaExtender = GetObject<IDotNetCustomMetaExtender>(assembly, exportedType.FullName);
                    }
                }
            }
            catch (Exception e)
            {
                // A failure before any extender was created becomes a load error with the path and
                // the full exception text; if one was already created, the exception is dropped
                // and that extender is returned.
                ExceptionExtensions.Check<CustomConnectorLoadException>(metaExtender != null, ConnectorsRsrc.CUSTOM_CONNECTOR_LOAD_ERROR, connectorPath, e.ToString());
            }

            // Null here means no exported type matched.
            ExceptionExtensions.Check<CustomConnectorLoadException>(metaExtender != null, ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, connectorPath, nameof(IDotNetCustomMetaExtender));

            return metaExtender;
        }

        private static T LoadConnectorObject<T>(string assemblyName, string addinPath, string assemblyLoadPath, object[] parameters = null)
        {
            // The type is looked up in addinPath; the object is then created from that type's own
            // assembly.
            var connectorType = LoadTypeFromConnectorAssembly<T>(assemblyName, addinPath);

            return GetObject<T>(connectorType.Assembly, connectorType.FullName, parameters);
        }

        private static T GetObject<T>(Assembly assembly, string typeName, params object[] parameters)
        {
            T loadObject = default(T);

            try
            {
                loadObject = ObjectLoader.LoadObject<T>(assembly, typeName, parameters);
            }
            catch (Exception e)
            {
                // Constructor failures, and a failed cast to T, become a load error naming the
                // assembly location and the exception text.
                ExceptionExtensions.Check<CustomConnectorLoadException>(loadObject != null, ConnectorsRsrc.CUSTOM_CONNECTOR_LOAD_ERROR, assembly.Location, e.ToString());
            }

            // A null instance, such as when CreateInstance finds no type of that name, becomes an
            // interface error.
            ExceptionExtensions.Check<CustomConnectorLoadException>(loadObject != null, ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, assembly.Location, typeof(T).Name);

            return loadObject;
        }

        private static Assembly GetAssembly(string assemblyPath)
        {
            try
            {
                // A path already seen returns the cached assembly without touching the file.
                if (!_assemblyCache.TryGetValue(assemblyPath, out var assembly))
                {
                    assembly = ObjectLoader.LoadAssemblyExact(assemblyPath);
                    _assemblyCache.Add(assemblyPath, assembly);
                }
                return assembly;
            }
            catch (Exception e)
            {
                // Only the message of the inner failure is kept, not its stack trace.
                throw new CustomConnectorLoadException(string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_LOAD_ERROR, assemblyPath, e.Message));
            }
        }
    }
}
