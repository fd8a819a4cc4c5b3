/*
 * Loads a connector assembly through the resolver the factory chose and inspects its exported
 * types to find and create connector implementations. Every public operation starts by calling
 * GetAssembly for the stored path. It then either picks the first matching type through LoadType
 * or scans all types, and builds instances with GetObject, which hands constructor arguments to
 * ObjectLoaderProvider. Failures while loading the assembly or creating an object become
 * CustomConnectorLoadException with the path and interface name. LoadAddin(bool) fills an
 * AssemblyConnectorModel describing the assembly, while LoadAddin(ConnectorFactoryInstance) feeds
 * the same types to IConnectorLoader objects that register into a factory instance.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Reflection.AssemblyLoader;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Pelrobex.Connectors.Runtime
{
    /// <summary>
    /// Default implementation of an <see cref="IConnectorByRuntimeLoader"/> for .net core using a custom assembly load context.
    /// </summary>
    internal class CoreRuntimeLoader : IConnectorByRuntimeLoader
    {
        /// <summary>
        /// Connector assembly path as normalised by the factory; used by every GetAssembly call in
        /// this class.
        /// </summary>
        private readonly string _connectorPath;
        private readonly Utils.Services.ConfigurationServices _configurationServices;
        /// <summary>
        /// Chosen by the factory; it is the only route through which this class loads the assembly.
        /// </summary>
        private readonly IAssemblyResolver _assemblyResolver;
        private readonly ObjectLoaderProvider _objectLoaderProvider;

        /// <summary>
        /// Constructs an instance of the <see cref="CoreRuntimeLoader"/> class
        /// </summary>
        /// <param name="connectorPath">The file path of the connector</param>
        /// <param name="configurationServices">The application configuration</param>
        /// <param name="assemblyResolver">The assembly resolver which provides for collectible projects</param>
        /// <param name="objectLoaderProvider">The object loader</param>
        public CoreRuntimeLoader(string connectorPath,
                                 Utils.Services.ConfigurationServices configurationServices,
                                 IAssemblyResolver assemblyResolver,
                                 ObjectLoaderProvider objectLoaderProvider)
        {
            _connectorPath = connectorPath;
            _configurationServices = configurationServices;
            _assemblyResolver = assemblyResolver;
            _objectLoaderProvider = objectLoaderProvider;
        }


        /// <inheritdoc />
        public Pelrobex.Connectors.ICustomMetaExtender GetExtender(ConnectorModel connectorModel)
        {
            // The model must report ImplementsPresenter; otherwise the not-loaded exception is
            // raised before the assembly is touched.
            ExceptionExtensions.Check<CustomConnectorLoadException>(connectorModel.ImplementsPresenter,
                                                                     ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED,
                                                                     _connectorPath, typeof(ICustomMetaExtender).Name);

            Pelrobex.Connectors.ICustomMetaExtender instance = null;

            try
            {
                var assembly = GetAssembly(_connectorPath);
                // Instantiates the model's stored presenter type name with no constructor
                // arguments.
                instance = GetObject<Pelrobex.Connectors.ICustomMetaExtender>(assembly, connectorModel.PresenterTypeName);
            }
            catch(Exception ex)
            {
                // A load failure is reported with the underlying exception's message alongside the
                // path and interface name.
                ExceptionExtensions.Check<CustomConnectorLoadException>(instance != null,
                                                                    ConnectorsRsrc.CUSTOM_CONNECTOR_LOAD_ERROR,
                                                                    _connectorPath, typeof(ICustomMetaExtender).Name, ex.Message);
            }
            
            // A null instance is reported with the not-loaded message.
            ExceptionExtensions.Check<CustomConnectorLoadException>(instance != null, 
                                                                    ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED,
                                                                    _connectorPath, typeof(ICustomMetaExtender).Name);
            return instance!;
        }

        /// <inheritdoc />
        public IConnectorReader LoadConnectorReader(TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO,
                                                    bool designMode)
        {
            // The first exported type matching IConnectorReader is used, so an assembly with
            // several readers yields whichever is enumerated first.
            var type = LoadType<IConnectorReader>(_connectorPath);
            // Handed to the provider in this order, unlike LoadTransformProcess, which puts
            // systemConnectorDTO before designMode.
            object[] parameters = { tfmDef, designMode, systemConnectorDTO };

            return GetObject<IConnectorReader>(type.Assembly, type.FullName!, parameters);
        }

        /// <inheritdoc />
        public ITransformProcess LoadTransformProcess(TransformDefinition tfmDef, SystemConnectorDTO systemConnectorDTO,
                                                        bool designMode, eTransformErrorAction errorAction, eERPUpdateOperation updateOperation)
        {
            var type = LoadType<ITransformProcess>(_connectorPath);
            // Constructor arguments for the transform process, with the error action and update
            // operation last.
            object[] parameters = { tfmDef, systemConnectorDTO, designMode, errorAction, updateOperation };

            return GetObject<ITransformProcess>(type.Assembly, type.FullName!, parameters);
        }

        /// <inheritdoc />
        public void LoadAddin(ConnectorFactoryInstance factoryInstance)
        {
            // Kept in their own variables because their VersionDesc, VersionComment and
            // LicenseGroup are passed to every loader's Load call.
            var licenseGroupLoader = new LicenseGroupLoader(_objectLoaderProvider);
            var versionLoader = new VersionLoader(_objectLoaderProvider);

            // Loaders are fed and then run in this list order, with the license group and version
            // loaders first.
            List<IConnectorLoader> loaders = new()
                                                 {
                                                     licenseGroupLoader,
                                                     versionLoader,
                                                     new ReaderLoader(_objectLoaderProvider),
                                                     new PushConnectorLoader(_objectLoaderProvider),
                                                     new Function.FunctionConnectorModelLoader()
                                                 };

            // Loaders receive the file name without directory or extension, so
            // addins/Acme.Connectors.Foo.dll gives Acme.Connectors.Foo.
            string baseFileName = _configurationServices.FileSystem.Path
                                             .GetFileNameWithoutExtension(_connectorPath);

            var assembly = GetAssembly(_connectorPath);
            if (assembly != null)
            {
                // Every exported type is offered to every loader before any Load call, so each
                // loader has seen the whole assembly when it registers.
                foreach (var type in assembly.GetExportedTypes())
                {
                    foreach (var loader in loaders)
                    {
                        loader.Accept(type);
                    }
                }

                foreach (var loader in loaders)
                {
                    // Each loader's Load runs inside its own try block, so an exception from one
                    // loader does not stop the ones after it.
                    ConnectorLoaderLoad(factoryInstance, licenseGroupLoader, versionLoader, baseFileName, assembly, loader);
                }
            }
        }

        /// <inheritdoc />
        public AssemblyConnectorModel LoadAddin(bool loadMetaData)
        {
            // Both models start empty and are filled by whichever exported types match below.
            var assembly = GetAssembly(_connectorPath);
            var assemblyConnectorModel = new AssemblyConnectorModel
                                             {
                                                 AssemblyFile = assembly,
                                                 ConnectorFile = _connectorPath,
                                                 ReaderModel = new ConnectorModel(),
                                                 ConnectorModel = new ConnectorModel()
                                             };

            // Each type is classified once, because the checks run in order and continue skips the
            // rest; a later type of the same kind overwrites values set by an earlier one.
            foreach (var type in assembly.GetExportedTypes())
            {
                // Custom Reader
                if (ObjectLoaderProvider.IsAssignable<Pelrobex.Connectors.ICustomMetaExtender>(type) && ObjectLoaderProvider.IsAssignable(type, "ICustomReader"))
                {
                    // A type that is a meta extender and also matches ICustomReader becomes the
                    // reader's presenter; a meta extender without it falls through to the
                    // connector presenter check below.
                    assemblyConnectorModel.ReaderModel.PresenterTypeName = type.FullName;
                    // only used for connector build
                    if (loadMetaData)
                    {
                        // Creating the extender runs its constructor, so this happens only when
                        // metadata is requested.
                        assemblyConnectorModel.ReaderModel.MetaExtender = GetObject<Pelrobex.Connectors.ICustomMetaExtender>(assembly, type.FullName!);
                    }

                    continue;
                }

                // Reader
                if (ObjectLoaderProvider.IsAssignable(type, "IConnectorReader"))
                {
                    // Only flags that a reader exists; the reader type itself is found again later
                    // by LoadType.
                    assemblyConnectorModel.ReaderModel.ImplementsConnector = true;
                    continue;
                }

                // Custom Connector
                if (ObjectLoaderProvider.IsAssignable<Pelrobex.Connectors.ICustomMetaExtender>(type))
                {
                    assemblyConnectorModel.ConnectorModel.PresenterTypeName = type.FullName;
                    // only used for connector build
                    if (loadMetaData)
                    {
                        assemblyConnectorModel.ConnectorModel.MetaExtender = GetObject<Pelrobex.Connectors.ICustomMetaExtender>(assembly, type.FullName!);
                    }

                    continue;
                }

                // Connector
                if (ObjectLoaderProvider.IsAssignable(type, "ITransformProcess"))
                {
                    // Only flags that a transform process exists; no instance is created here.
                    assemblyConnectorModel.ConnectorModel.ImplementsConnector = true;
                    continue;
                }

                // Connector Version
                if (ObjectLoaderProvider.IsAssignable<IConnectorVersion>(type))
                {
                    // Version and license group objects are created at once to read their values;
                    // Description and Comment are each given an empty string.
                    var connector = GetObject<IConnectorVersion>(assembly, type.FullName!);
                    assemblyConnectorModel.VersionDesc = connector.Description(string.Empty);
                    assemblyConnectorModel.VersionComment = connector.Comment(string.Empty);
                    continue;
                }

                // Connector License Group
                if (ObjectLoaderProvider.IsAssignable<IConnectorLicenseGroup>(type))
                {
                    var connector = GetObject<IConnectorLicenseGroup>(assembly, type.FullName!);
                    assemblyConnectorModel.LicenseGroup = connector.LicenseGroup;
                    continue;
                }

                // Connector Authorisation Check
                if (ObjectLoaderProvider.IsAssignable<IConnectorAuthorise>(type))
                {
                    var connector = GetObject<IConnectorAuthorise>(assembly, type.FullName!);
                    // This is the last check, so no continue is needed; the created object is
                    // wrapped in a ConnectorAuthorise.
                    assemblyConnectorModel.ConnectorAuthorise = new ConnectorAuthorise(connector);
                }
            }

            return assemblyConnectorModel;
        }


        /// <inheritdoc />
        public Type GetConnectorType<T>() =>
            LoadType<T>(_connectorPath);

        #region Private Methods

        /// <summary>
        /// Runs one loader's Load with the base file name, the assembly and the version and license
        /// values gathered by their own loaders.
        /// </summary>
        private void ConnectorLoaderLoad(ConnectorFactoryInstance factoryInstance, LicenseGroupLoader licenseGroupLoader, 
                                         VersionLoader versionLoader, string baseFileName, Assembly assemblyFile,
                                         IConnectorLoader loader)
        {
            // Exceptions are caught here and not rethrown, so LoadAddin moves on to the next
            // loader.
            try
            {
                loader.Load(baseFileName, assemblyFile, factoryInstance, versionLoader.VersionDesc,
                        versionLoader.VersionComment, licenseGroupLoader.LicenseGroup);
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                if (ex.InnerException != null)
                {
                    message += $" : {ex.InnerException.Message}";
                }
            }
        }

        /// <summary>
        /// Returns the first exported type that is equal or assignable to T, or that the provider's
        /// IsAssignable accepts for T's simple name. If no type matches, it throws
        /// CustomConnectorLoadException.
        /// </summary>
        private Type LoadType<T>(string assemblyPath)
        {
            var assembly = GetAssembly(assemblyPath);
            var iface = typeof(T);

            foreach (var type in assembly.GetExportedTypes())
            {
                if (iface.IsInterface && iface.IsAssignableFrom(type))
                {
                    return type;
                }
                if (iface.Equals(type) || iface.IsAssignableFrom(type) ||
                    ObjectLoaderProvider.IsAssignable(type, iface.Name))
                {
                    return type;
                }
            }
            throw new CustomConnectorLoadException(
                string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED, assembly, typeof(T).Name));
        }

        /// <summary>
        /// Asks the provider to build typeName from the assembly with the given constructor
        /// arguments. A thrown exception becomes a load-error exception carrying its message, and a
        /// null result becomes a not-loaded exception; both name the assembly location and T.
        /// </summary>
        private T GetObject<T>(Assembly assembly, string typeName, params object[] parameters)
        {
            var instance = default(T);
            try
            {
                instance = _objectLoaderProvider.LoadObject<T>(assembly, typeName, parameters);
            }
            catch(Exception e)
            {
                ExceptionExtensions.Check<CustomConnectorLoadException>(instance != null,
                                                                    ConnectorsRsrc.CUSTOM_CONNECTOR_LOAD_ERROR,
                                                                    assembly.Location,
                                                                    typeof(T).Name,
                                                                    e.Message);
            }

            ExceptionExtensions.Check<CustomConnectorLoadException>(instance !=null,
                                                                    ConnectorsRsrc.CUSTOM_CONNECTOR_INVALID_IFACE_NOT_LOADED,
                                                                    assembly.Location, typeof(T).Name);
            return instance!;
        }
        /// <summary>
        /// Wraps any resolver exception in CustomConnectorLoadException with the path and original
        /// message, so callers see a single exception type.
        /// </summary>
        private Assembly GetAssembly(string assemblyPath)
        {
            try
            {
                return _assemblyResolver.LoadAssembly(assemblyPath);
            }
            catch (Exception ex)
            {
                throw new CustomConnectorLoadException(
                    string.Format(ConnectorsRsrc.CUSTOM_CONNECTOR_LOAD_ERROR, assemblyPath, ex.Message));
            }
        }
        #endregion
    }
}
