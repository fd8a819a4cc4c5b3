/*
 * Picks which loader should open a connector assembly, based on the assembly's file name.
 * CreateLoader first normalises the path through DetermineRuntimeType. That method adds a missing
 * .dll suffix, roots the path in the configured addin directory and requires the file to exist. It
 * then matches the file name against the patterns below in a fixed order. NonCollectible and Core
 * names both get a CoreRuntimeLoader, differing only in the flag given to the resolver factory,
 * Framework names get a DotNetConnectorRuntimeLoader, and anything else yields null.
 */
using Pelrobex.Utils;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Services;
using System;
using System.Linq;

namespace Pelrobex.Connectors.Runtime
{
    /// <inheritdoc />
    public class ConnectorByRuntimeLoaderFactory : IConnectorByRuntimeLoaderFactory
    {
        /// <summary>
        /// Runtime classes a connector file name can fall into; Unknown means no pattern matched.
        /// </summary>
        private enum ConnectorRuntimeType
        {
            Core,
            NonCollectible,
            Framework,
            Unknown
        }
        /// <summary>
        /// Names matching these get a resolver requested with false instead of true, and they are
        /// tested before the general core pattern so they are never classified as Core.
        /// </summary>
        private static readonly string[] NON_COLLECTIBLE_ASSEMBLY_CONNECTOR_FILE_PATTERNS = new
                    [] {"*.Connectors*.SageX3.dll",
                        "*.Connectors*.SageCRM.dll"
                    };
        private const string CORE_CONNECTOR_FILE_PATTERN = "*.Connectors*.*.dll";
        private const string CONNECTOR_DOTNET_FILE_PATTERN = "*.ConnectorDotNet*.*.dll";
        private readonly ConfigurationServices _configurationServices;
        private readonly IDotNetMetaDataWrapperFactory _dotNetMetaDataWrapperFactory;
        private readonly Utils.Reflection.AssemblyLoader.IAssemblyResolverFactory _assemblyResolverFactory;
        private readonly ObjectLoaderProvider _objectLoaderProvider;

        /// <summary>
        /// Constructs an instance of the <see cref="ConnectorByRuntimeLoaderFactory"/> class
        /// </summary>
        /// <param name="configurationServices">The application configuration</param>
        /// <param name="dotNetMetaDataWrapperFactory">The dotnet metadata wrapper factory</param>
        /// <param name="assemblyResolverFactory">The assembly resolver factory</param>
        /// <param name="objectLoaderProvider">The object loader</param>
        public ConnectorByRuntimeLoaderFactory(ConfigurationServices configurationServices,
                                               IDotNetMetaDataWrapperFactory dotNetMetaDataWrapperFactory,
                                               Utils.Reflection.AssemblyLoader.IAssemblyResolverFactory assemblyResolverFactory,
                                               ObjectLoaderProvider objectLoaderProvider)
        {
            _configurationServices = configurationServices;
            _dotNetMetaDataWrapperFactory = dotNetMetaDataWrapperFactory;
            _assemblyResolverFactory = assemblyResolverFactory;
            _objectLoaderProvider = objectLoaderProvider;
        }

        /// <inheritdoc />
        public IConnectorByRuntimeLoader CreateLoader(string assemblyPath)
        {
            // assemblyPath is passed by ref, so the loader built below receives the normalised,
            // directory-rooted path rather than the caller's original string.
            ConnectorRuntimeType runtime = DetermineRuntimeType(ref assemblyPath);

            switch (runtime)
            {
                case ConnectorRuntimeType.NonCollectible:
                    return new CoreRuntimeLoader(assemblyPath, _configurationServices,
                                                 _assemblyResolverFactory.GetAssemblyResolver(false), _objectLoaderProvider);
                case ConnectorRuntimeType.Core:
                    return new CoreRuntimeLoader(assemblyPath, _configurationServices,
                                                 _assemblyResolverFactory.GetAssemblyResolver(true), _objectLoaderProvider);
                case ConnectorRuntimeType.Framework:
                    return new DotNetConnectorRuntimeLoader(assemblyPath, _dotNetMetaDataWrapperFactory,
                                                            _configurationServices, _objectLoaderProvider);

                // Unknown lands here and the method returns null, so callers of CreateLoader must
                // expect a null loader.
                default:
                    return null;
            }
        }

        /// <inheritdoc />
        public Type GetConnectorType<T>(string assemblyPath)
        {
            // Builds a fresh loader on each call and asks it for the type matching T.
            return CreateLoader(assemblyPath).GetConnectorType<T>();
        }

        private ConnectorRuntimeType DetermineRuntimeType(ref string assemblyPath)
        {
            // The suffix test is case-sensitive: "Acme.Connectors.Foo" becomes
            // "Acme.Connectors.Foo.dll", while a name ending in ".DLL" gets no suffix added.
            if (!assemblyPath.EndsWith(".dll"))
            {
                assemblyPath = $"{assemblyPath}.dll";
            }

            // The bare file name feeds both the missing-file message and the pattern matching
            // below.
            string fileName = _configurationServices.FileSystem.Path.GetFileName(assemblyPath);
            string directory = _configurationServices.ConfigurationProvider.AddinDirectory;

            // A relative name is combined with the addin directory; a path that already starts
            // with that directory, ignoring case, is kept as it is.
            if (!assemblyPath.StartsWith(directory, StringComparison.OrdinalIgnoreCase))
            {
                assemblyPath = _configurationServices.FileSystem.Path.Combine(directory, assemblyPath);
            }

            bool exists = _configurationServices.FileSystem.File.Exists(assemblyPath);

            // A missing file stops here with a CustomConnectorLoadException naming the file and
            // the addin directory.
            ExceptionExtensions.Check<CustomConnectorLoadException>(exists,
                string.Format(ConnectorsRsrc.CONNECTOR_DOES_NOT_EXIST, fileName, directory));

            // Order matters: the specific non-collectible patterns, then the core pattern, then
            // the .NET connector pattern; the first match decides.
            if (NON_COLLECTIBLE_ASSEMBLY_CONNECTOR_FILE_PATTERNS.Any(i => ConnectorFileMatches(i, fileName)))
            {
                return ConnectorRuntimeType.NonCollectible;
            }
            if (ConnectorFileMatches(CORE_CONNECTOR_FILE_PATTERN, fileName))
            {
                return ConnectorRuntimeType.Core;
            }
            if (ConnectorFileMatches(CONNECTOR_DOTNET_FILE_PATTERN, fileName))
            {
                return ConnectorRuntimeType.Framework;
            }
            return ConnectorRuntimeType.Unknown;
        }
        private static bool ConnectorFileMatches(string matching, string fileName)
        {
            return new Wildcard(matching).IsMatch(fileName);
        }
    }
}
