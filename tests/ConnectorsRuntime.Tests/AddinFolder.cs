/*
 * Gives the connector runtime tests a throwaway add-in setup. It holds Addins and Config folders
 * under a random temp root, a ConfigurationServices over the real file system whose mocked
 * configuration points at them, and a CustomConnectorLoader built on those services. Compile
 * builds C# source with Roslyn straight into the Addins folder, so tests place add-ins there
 * before calling CreateLoader. Dispose deletes the whole tree, and DictionaryCache backs the
 * loader's caches with a plain dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Moq;
using Pelrobex.Connectors.Runtime;
using Pelrobex.JobDefinition;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Reflection.AssemblyLoader;
using Pelrobex.Utils.Services;
using Xunit;

namespace ConnectorsRuntime.Tests
{
    /// <summary>
    /// A temporary add-in folder over the local file system, and the connector loader the program builds over it.
    /// </summary>
    public sealed class AddinFolder : IDisposable
    {
        /// <summary>
        /// Each instance gets a new random root, so tests never see each other's add-ins.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public AddinFolder()
        {
            Addins = Directory.CreateDirectory(Path.Combine(_root, "Addins")).FullName;
            string config = Directory.CreateDirectory(Path.Combine(_root, "Config")).FullName;
            // Assemblies are loaded from the test run's base directory, where the referenced
            // Pelrobex assemblies sit.
            var configuration = Mock.Of<IConfigurationProvider>(c => c.AddinDirectory == Addins && c.ConfigDirectory == config
                && c.AssemblyLoadDirectory == AppContext.BaseDirectory);
            Services = new ConfigurationServices(new Pelrobex.Utils.FileSystem.Windows.FileSystem(), configuration);
            ObjectLoader = new ObjectLoaderProvider(Services);
        }

        public string Addins { get; }

        public ConfigurationServices Services { get; }

        public ObjectLoaderProvider ObjectLoader { get; }

        public Mock<IConnectorLoadLogger> LoadLog { get; } = new Mock<IConnectorLoadLogger>();

        public CustomConnectorLoader CreateLoader()
        {
            var factory = new ConnectorByRuntimeLoaderFactory(Services, new DotNetMetaDataWrapperFactory(),
                new AssemblyResolverFactory(Services.FileSystem, ObjectLoader), ObjectLoader);
            // Every loader sees the same current tenant, with id 7.
            var tenant = Mock.Of<ITenantProvider>(p => p.GetTenant() == Mock.Of<ITenantInfo>(t => t.Id == 7));
            // Each call builds a new loader with its own empty factory cache, so cached factories
            // are never shared between loaders.
            return new CustomConnectorLoader(factory, Services, ObjectLoader, LoadLog.Object,
                new CachedConnectorFactoryCache(new DictionaryCache<CachedConnectorFactory>()), tenant, new NullConnectorBitmapEncoder());
        }

        public string Compile(string assemblyName, string code)
        {
            // The add-in is compiled against every trusted platform assembly of the running test
            // process, which includes the Pelrobex assemblies whose interfaces the add-in source
            // implements.
            var references = ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator)
                .Select(p => MetadataReference.CreateFromFile(p));
            var compilation = CSharpCompilation.Create(assemblyName, new[] { CSharpSyntaxTree.ParseText(code) }, references,
                new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            string path = Path.Combine(Addins, assemblyName + ".dll");
            var result = compilation.Emit(path);
            // A failed compile fails the test and shows every diagnostic in the message.
            Assert.True(result.Success, string.Join(Environment.NewLine, result.Diagnostics));
            return path;
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(_root, true);
            }
            catch (IOException)
            {
                // An add-in loaded into the default context keeps no handle, but the stub builder may.
            }
        }
    }

    /// <summary>
    /// A dictionary-backed ICache; Add throws on a key that is already present, and Dispose has
    /// nothing to release.
    /// </summary>
    internal sealed class DictionaryCache<T> : ICache<T>
    {
        private readonly Dictionary<string, T> _items = new Dictionary<string, T>();

        public void Add(string key, T item) => _items.Add(key, item);

        public bool TryGetValue(string key, out T result) => _items.TryGetValue(key, out result);

        public bool Remove(string key) => _items.Remove(key);

        public void Dispose()
        {
        }
    }
}
