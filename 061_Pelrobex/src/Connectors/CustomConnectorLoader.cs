/*
 * Finds connector add-ins in the engine and add-in folders and registers them with a connector
 * factory. It also builds readers, transforms and extenders from those assemblies on demand. Reset
 * drives the scan: it enables the assembly resolver, clears the shared path-keyed assembly cache,
 * loads matching files from both folders, then rebuilds the function stub cache. For each file,
 * every exported type is first offered to each loader, and only then does each loader register
 * what it collected. Failures are logged per file and per loader. The on-demand methods resolve a
 * file name to a path, pick the first exported type of the wanted kind, and construct it through
 * GetObject.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using Pelrobex.Connectors.Function;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Connectors
{
    public class CustomConnectorLoader
    {
        /// <summary>
        /// Holds assemblies already loaded, keyed by the path string passed to GetAssembly. It is
        /// static, so the scan and every on-demand load share it until Reset clears it. Two
        /// different strings for the same file are separate keys.
        /// </summary>
        private static Dictionary<string, Assembly> _assemblyCache = 
            new Dictionary<string, Assembly>();

        private const string CONNECTOR_WITH_VERSION_FMT = "{0}.{1}";

        /// <summary>
        /// Search pattern for add-in files; for example, a file named Acme.Connectors.Sales.dll
        /// matches.
        /// </summary>
        private const string CONNECTOR_FILE_PATTERN = "*.Connectors*.*.dll";

        private const string PELROBEX_CONNECTOR_PATTERN = "Pelrobex.Connectors";

        /// <summary>
        /// Trace file that receives every per-file and per-loader load failure during a scan.
        /// </summary>
        private const string CUSTOM_ADDIN_LOG_FILE = "CustomAddinLoadLog.log";

        /// <summary>
        /// Rescans both connector folders into factoryInstance. The resolver is active only for the
        /// scan, and the finally block shuts it down even when scanning throws.
        /// </summary>
        internal static void Reset(ConnectorFactoryInstance factoryInstance)
        {
            // Enable AssemblyResolver
            AssemblyResolver.InitialiseAssemblyResolver();

            try
            {
                // Clear assembly cache, it is possible a new connector was added after the last load
                _assemblyCache.Clear();

                ScanDirectories(factoryInstance);
            }
            finally
            {
                // Disable AssemblyResolver
                AssemblyResolver.Shutdown();
            }
        }

        /// <summary>
        /// Builds the transform process type found in assemblyName. The error action comes from the
        /// audit definition and the update operation from the transform options. The array order
        /// (definition, connector DTO, test mode, error action, update operation) is the argument
        /// order handed on to the constructor through GetObject.
        /// </summary>
        public static ITransformProcess LoadTransformProcess(string assemblyName, TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO, bool testMode)
        {
            eTransformErrorAction onErr = tfmDef.AuditDefinition.ErrorAction;
            eERPUpdateOperation updateOp = tfmDef.Options.GetProperty<eERPUpdateOperation>(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT);
            object[] parameters = new object[] { tfmDef, systemConnectorDTO, testMode, onErr, updateOp };
            return LoadConnectorObject<ITransformProcess>(assemblyName, parameters);
        }

        /// <summary>
        /// Load Reader type. 
        /// 
        /// The type to load is expected to have a parent data transform process type (Carbon Connector Reader).
        /// </summary>
        /// <param name="assemblyName">The assembly that contains the loadable reader type.</param>
        /// <param name="tfmDef">Transform definition needed for construction.</param>
        /// <param name="systemConnectorDTO">Options needed for construction.</param>
        /// <param name="testMode">Is this type being loaded for test purposes.</param>
        /// <returns>An instance of IConnectorReader.</returns>
        public static IConnectorReader LoadReader(string assemblyName, TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO, bool testMode)
        {
            LoadTypeFromConnectorAssembly<IConnectorReader>(assemblyName);
            // The reader gets a different argument order from the transform: definition, then test
            // mode, then connector DTO.
            object[] parameters = new object[] { tfmDef, testMode, systemConnectorDTO };
            return LoadConnectorObject<IConnectorReader>(assemblyName, parameters);
        }

        // LoadAddin
        private static void LoadAddin(string connectorFileName, ConnectorFactoryInstance factoryInstance)
        {
            // Fresh loaders are built for each file, so nothing one assembly's types set in them
            // carries into the next file. The license group and version loaders are kept in
            // variables because their collected values are passed to every loader's Load.
            LicenseGroupLoader licenseGroupLoader = new LicenseGroupLoader();
            VersionLoader versionLoader = new VersionLoader();

            List<IConnectorLoader> connectorLoaders = new List<IConnectorLoader>
            {
                licenseGroupLoader,
                versionLoader,
                new ReaderLoader(),
                new PushConnectorLoader(),
                new FunctionConnectorModelLoader()
            };

            try
            {
                // The file name without folder or extension is the name loaders register under;
                // for example, Engine/Acme.Connectors.Sales.dll gives Acme.Connectors.Sales.
                string baseFileName = Path.GetFileNameWithoutExtension(connectorFileName);
                
                Assembly assemblyFile = GetAssembly(connectorFileName);
                if (assemblyFile != null)
                {
                    // Every exported type is offered to every loader, and Accept's result is
                    // ignored, so one type may be recorded by several loaders.
                    foreach (var exportedType in assemblyFile.GetExportedTypes())
                    {
                        foreach (IConnectorLoader connectorLoader in connectorLoaders)
                        {
                            connectorLoader.Accept(exportedType);
                        }
                    }

                    // Load runs only after all types have been accepted. As a result, the version
                    // and license group are complete before any loader registers, whatever order
                    // the types were exported in. Each Load is wrapped separately, so one failing
                    // loader does not stop the others.
                    foreach (IConnectorLoader connectorLoader in connectorLoaders)
                    {
                        ConnectorLoaderLoad(factoryInstance, licenseGroupLoader, versionLoader, baseFileName, assemblyFile, connectorLoader);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures in loading the assembly or listing its types are logged rather than
                // thrown, so the scan moves on to the next file. Only one level of inner exception
                // is appended, giving text such as "outer : inner".
                string message = e.Message;
                if (e.InnerException != null)
                {
                    message += " : " + e.InnerException.Message;
                }
                Log.TraceUtility.WriteToTrace(CUSTOM_ADDIN_LOG_FILE, string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_LOAD_ERROR, connectorFileName, message));
            }
        }

        /// <summary>
        /// Runs one loader's Load with the version and license group gathered in the accept pass,
        /// and logs any exception against the file's base name.
        /// </summary>
        private static void ConnectorLoaderLoad(
            ConnectorFactoryInstance factoryInstance,
            LicenseGroupLoader licenseGroupLoader,
            VersionLoader versionLoader,
            string baseFileName,
            Assembly assemblyFile,
            IConnectorLoader loader)
        {
            try
            {
                loader.Load(baseFileName, assemblyFile, factoryInstance, versionLoader.VersionDesc, versionLoader.VersionComment, licenseGroupLoader.LicenseGroup);
            }
            catch (Exception e)
            {
                string message = e.Message;
                if (e.InnerException != null)
                {
                    message += " : " + e.InnerException.Message;
                }
                Log.TraceUtility.WriteToTrace(CUSTOM_ADDIN_LOG_FILE, string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_LOAD_ERROR, baseFileName, message));
            }
        }

        /// <summary>
        /// Flattens the functions of every version of every registered connector into one list.
        /// FunctionStubBuilder then builds a cache assembly from that list in the configuration
        /// directory.
        /// </summary>
        private static void RebuildFunctionCache(ConnectorFactoryInstance factoryInstance)
        {
            var connectorFunctions = factoryInstance.Connectors
                .SelectMany(c => c.Versions.SelectMany(v => v.Functions)).ToList();

            var stubBuilder = new FunctionStubBuilder();
            stubBuilder.BuildCacheAssembly(connectorFunctions, ConfigurationUtil.ConfigDirectory());
        }

        /// <summary>
        /// Describes what one add-in assembly offers, as gathered by the public LoadAddin. The
        /// reader side goes in ReaderModel and the transform side in ConnectorModel, alongside the
        /// version text and license group.
        /// </summary>
        public class AssemblyConnectorModel
        {
            public Assembly AssemblyFile { get; set; }
            public string ConnectorFile { get; set; }
            public string VersionDesc { get; set; }
            public string VersionComment { get; set; }
            public string LicenseGroup { get; set; }
            public ConnectorModel ReaderModel { get; set; }
            public ConnectorModel ConnectorModel { get; set; }
        }

        public class ConnectorModel
        {
            public string PresenterTypeName { get; set; }
            /// <summary>
            /// True once a presenter type name has been recorded; GetExtender rejects a model where
            /// this is false.
            /// </summary>
            public bool ImplementsPresenter { get { return !string.IsNullOrEmpty(PresenterTypeName); } }
            public bool ImplementsConnector { get; set; }
            public ICustomMetaExtender MetaExtender { get; set; }
        }

        /// <summary>
        /// Inspects one add-in file without registering anything. Unlike the scanning overload,
        /// nothing is caught here. An assembly that cannot be loaded raises
        /// CustomConnectorLoadException from GetAssembly, and constructing the version or license
        /// types can throw.
        /// </summary>
        public static AssemblyConnectorModel LoadAddin(string connectorFileName)
        {
            var assembly = GetAssembly(connectorFileName);
            var assemblyConnectorModel = new AssemblyConnectorModel
            {
                AssemblyFile = assembly,
                ConnectorFile = connectorFileName,
                ReaderModel = new ConnectorModel(),
                ConnectorModel = new ConnectorModel()
            };

            // The else-if order decides where a type lands. A type that is both
            // ICustomMetaExtender and ICustomReader becomes the reader presenter. One that is only
            // ICustomMetaExtender becomes the transform presenter. A matched type is never tested
            // against later interfaces. When several types match the same branch, the last one
            // exported wins.
            foreach (var exportedType in assembly.GetExportedTypes())
            {
                // Custom reader
                if (exportedType.IsAssignable<ICustomMetaExtender>() && exportedType.IsAssignable<ICustomReader>())
                {
                    assemblyConnectorModel.ReaderModel.PresenterTypeName = exportedType.FullName;
                }
                // Carbon reader
                else if (exportedType.IsAssignable<IConnectorReader>())
                {
                    assemblyConnectorModel.ReaderModel.ImplementsConnector = true;
                }
                // Custom transform
                else if (exportedType.IsAssignable<ICustomMetaExtender>())
                {
                    assemblyConnectorModel.ConnectorModel.PresenterTypeName = exportedType.FullName;
                }
                // Carbon transform
                else if (exportedType.IsAssignable<ITransformProcess>())
                {
                    assemblyConnectorModel.ConnectorModel.ImplementsConnector = true;
                }
                // Version
                else if (exportedType.IsAssignable<IConnectorVersion>())
                {
                    // Version and license group types are constructed with no arguments, and their
                    // text is requested with an empty language string.
                    IConnectorVersion version = GetObject<IConnectorVersion>(assembly, exportedType.FullName);
                    assemblyConnectorModel.VersionDesc = version.Description(string.Empty);
                    assemblyConnectorModel.VersionComment = version.Comment(string.Empty);
                }
                // Licensegroup
                else if (exportedType.IsAssignable<IConnectorLicenseGroup>())
                {
                    IConnectorLicenseGroup license = GetObject<IConnectorLicenseGroup>(assembly, exportedType.FullName);
                    string licenseGroup = license.LicenseGroup;
                    assemblyConnectorModel.LicenseGroup = licenseGroup;
                }
            }

            return assemblyConnectorModel;
        }
        
        /// <summary>
        /// Load type from connector Assembly.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="assemblyName"></param>
        /// <returns></returns>
        public static Type LoadTypeFromConnectorAssembly<T>(string assemblyName)
        {
            // Appends the extension when it is missing, so Acme.Connectors.Sales becomes
            // Acme.Connectors.Sales.dll.
            if (!assemblyName.EndsWith(".dll"))
            {
                assemblyName = assemblyName + ".dll";
            }

            string assemblyPath = string.Empty;
            // Names containing "Pelrobex" are looked for first in the engine folder and fall back
            // to the add-in folder when no file exists there. All other names are looked for only
            // in the add-in folder.
            if (assemblyName.Contains("Pelrobex"))
            {
                assemblyPath = Path.Combine(ConfigurationUtil.EnginePath(), assemblyName);
                if (!File.Exists(assemblyPath))
                {
                    assemblyPath = string.Empty;
                }
            }
            if (string.IsNullOrEmpty(assemblyPath))
            {
                assemblyPath = Path.Combine(ConfigurationUtil.AddinDirectory, assemblyName);
            }

            // The Check condition is the file's existence at the chosen path, and the
            // CustomConnectorLoadException message carries the name and the add-in directory.
            ExceptionExtensions.Check<CustomConnectorLoadException>(File.Exists(assemblyPath), string.Format(ConnectorsRsrc.CONNECTOR_DOES_NOT_EXIST, assemblyName, ConfigurationUtil.AddinDirectory));

            var assembly = GetAssembly(assemblyPath);
            // Returns the first exported type, in GetExportedTypes order, that T is assignable
            // from. If none matches, the throw after the loop names the assembly and T.
            foreach (Type exportedType in assembly.GetExportedTypes())
            {
                // Interface - is Target assignable
                if (typeof(T).IsInterface && typeof(T).IsAssignableFrom(exportedType))
                {
                    return exportedType;
                }
                // Class- is Target assignable
                if (typeof(T).IsAssignableFrom(exportedType))
                {
                    return exportedType;
                }
            }

            throw new CustomConnectorLoadException(string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, assembly, typeof(T).Name));
        }

        /// <summary>
        /// Load the connector type.
        /// </summary>
        /// <param name="connectorPath">The path of the assembly file.</param>
        /// <param name="connectorModel">The connector/validator type model.</param>
        /// <returns>ICustomExtender.</returns>
        /// <exception cref="CustomConnectorLoadException">When the connector/validator type cannot be loaded.</exception>
        public static ICustomMetaExtender GetExtender(string connectorPath, ConnectorModel connectorModel)
        {
            // A model with no presenter type name is rejected before any loading is attempted.
            ExceptionExtensions.Check<CustomConnectorLoadException>(connectorModel.ImplementsPresenter, ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, connectorPath, typeof(ICustomMetaExtender).Name);

            ICustomMetaExtender customExtender = null;
            try
            {
                customExtender = GetObject<ICustomMetaExtender>(GetAssembly(connectorPath), connectorModel.PresenterTypeName);
            }
            catch (Exception e)
            {
                // Inside the catch, customExtender is still null, so this Check's condition is
                // false and the reported error carries the caught message. The Check after the
                // block covers a load that returned null without throwing.
                ExceptionExtensions.Check<CustomConnectorLoadException>(customExtender != null, ConnectorsRsrc.CUSTOM_CONNECTOR_LOAD_ERROR, connectorPath, typeof(ICustomMetaExtender).Name, e.Message);
            }
            ExceptionExtensions.Check<CustomConnectorLoadException>(customExtender != null, ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, connectorPath, typeof(ICustomMetaExtender).Name);

            return customExtender;
        }

        /// <summary>
        /// Load connector transform/reader.
        ///
        /// Use for dynamic loading from connector factory.
        /// </summary>
        /// <param name="assemblyName">The actual assembly libiary name (*.dll).</param>
        /// <param name="parameters">The arguments that specify the parameters to use when constructing the object.</param>
        /// <returns></returns>
        private static T LoadConnectorObject<T>(string assemblyName, object[] parameters = null)
        {
            // Finds the type by the path and assignability rules, then builds it from the assembly
            // that type came from, passing parameters to the constructor.
            Type type = LoadTypeFromConnectorAssembly<T>(assemblyName);
            return GetObject<T>(type.Assembly, type.FullName, parameters);
        }

        /// <summary>
        /// Creates an Instance of an instance.
        /// </summary>
        private static T GetObject<T>(Assembly assembly, string typeName, params object[] parameters)
        {
            // Uses the same pattern as GetExtender: result stays default(T) in the catch, so the
            // first Check reports the caught message and the second covers a null result.
            T result = default(T);
            try
            {
                result = ObjectLoader.LoadObject<T>(assembly, typeName, parameters);
            }
            catch (Exception e)
            {
                ExceptionExtensions.Check<CustomConnectorLoadException>(result != null, ConnectorsRsrc.CUSTOM_CONNECTOR_LOAD_ERROR, assembly.Location, typeof(T).Name, e.Message);
            }
            ExceptionExtensions.Check<CustomConnectorLoadException>(result != null, ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, assembly.Location, typeof(T).Name);
            return result;
        }

        //
        // GetAssembly for given path
        //
        private static Assembly GetAssembly(string assemblyPath)
        {
            try
            {
                Assembly assembly;
                // On a miss, the assembly is loaded and cached under this exact path string; later
                // calls with the same string get the cached assembly.
                if (!_assemblyCache.TryGetValue(assemblyPath, out assembly))
                {
                    assembly = ObjectLoader.LoadAssemblyExact(assemblyPath);
                    _assemblyCache.Add(assemblyPath, assembly);
                }
                return assembly;
            }
            catch (Exception e)
            {
                // Any failure here, including a failed load, becomes a
                // CustomConnectorLoadException that carries only the path and the original
                // message.
                throw new CustomConnectorLoadException(string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_LOAD_ERROR, assemblyPath, e.Message));
            }
        }

        //
        // Script scanBinDirectory for addins as well as in the add-in addin directory.
        //
        private static void ScanDirectories(ConnectorFactoryInstance factoryInstance)
        {
            // The engine folder is scanned first, then the add-in folder, and the function cache
            // is rebuilt last so it includes connectors from both.
            ScanBinDirectory(factoryInstance);
            ScanAddinDirectory(factoryInstance);
            RebuildFunctionCache(factoryInstance);
        }

        private static void ScanAddinDirectory(ConnectorFactoryInstance factoryInstance)
        {
            string probeDirectory = ConfigurationUtil.AddinDirectory;
            // An add-in folder that does not exist is skipped without error; the engine folder has
            // no such check.
            if (!Directory.Exists(probeDirectory))
            {
                return;
            }
            ScanDirectory(probeDirectory, factoryInstance);
        }

        private static void ScanBinDirectory(ConnectorFactoryInstance factoryInstance)
        {
            ScanDirectory(ConfigurationUtil.EnginePath(), factoryInstance);
        }
       
        private static void ScanDirectory(string probeDirectory, ConnectorFactoryInstance factoryInstance)
        {
            // GetFiles searches only the top level of the folder. Each match goes through
            // LoadAddin, which logs its own failures, so one bad file does not end the scan.
            string[] files = Directory.GetFiles(probeDirectory, CONNECTOR_FILE_PATTERN);

            foreach (string connectorFileName in files)
            {
                LoadAddin(connectorFileName, factoryInstance);
            }
        }
    }
}
