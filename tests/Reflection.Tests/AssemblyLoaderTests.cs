/*
 * Tests the add-in loader, the assembly resolver factory and the object loader provider against
 * assemblies compiled with Roslyn while the test runs. Each test gets a fresh temp folder with
 * Addins and App subfolders. A mocked IConfigurationProvider points AddinDirectory and
 * AssemblyLoadDirectory at those subfolders, so ConfigurationServices and ObjectLoaderProvider
 * resolve files there, and Dispose deletes the whole tree. Compile emits a DLL that references the
 * platform assemblies and this test assembly, which lets the generated classes implement IGreeter,
 * the contract each loader is asked for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Loader;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Moq;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Reflection.AssemblyLoader;
using Pelrobex.Utils.Services;
using Xunit;

namespace Reflection.Tests
{
    /// <summary>
    /// Declared in the test assembly, so generated code and the tests refer to one and the same
    /// type.
    /// </summary>
    public interface IGreeter
    {
        string Greet();
    }

    /// <summary>
    /// Add-ins are compiled into a temporary add-in folder and application folder, and loaded
    /// through the program's own loaders over the local file system.
    /// </summary>
    public class AssemblyLoaderTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a class instance per test, so each test gets its own GUID-named folder.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string _addins;
        private readonly string _app;
        private readonly IFileSystem _fileSystem = new Pelrobex.Utils.FileSystem.Windows.FileSystem();
        private readonly ObjectLoaderProvider _provider;

        public AssemblyLoaderTests()
        {
            _addins = Directory.CreateDirectory(Path.Combine(_root, "Addins")).FullName;
            _app = Directory.CreateDirectory(Path.Combine(_root, "App")).FullName;
            // Mock.Of with this predicate gives a mock whose two properties return these paths.
            var configuration = Mock.Of<IConfigurationProvider>(c => c.AddinDirectory == _addins && c.AssemblyLoadDirectory == _app);
            _provider = new ObjectLoaderProvider(new ConfigurationServices(_fileSystem, configuration));
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        [Fact]
        public void AddinLoaderCreatesEachClassOfTheTypeInFilesMatchingThePattern()
        {
            // One assembly holds three types. Hello implements IGreeter, IPolite is only an
            // interface, and Plain does not implement it, so only Hello should be created.
            string path = Compile(_addins, "Acme.Scheduled.Addin",
                "namespace Acme { public class Hello : Reflection.Tests.IGreeter { public string Greet() => \"hello\"; } " +
                "public interface IPolite : Reflection.Tests.IGreeter { } public class Plain { } }");
            // Acme.Other.dll does not match *.Addin.dll, so its class must not be reported.
            Compile(_addins, "Acme.Other", "namespace Acme { public class Other : Reflection.Tests.IGreeter { public string Greet() => \"other\"; } }");
            var found = new List<AddinLoaderEventArgs<IGreeter>>();
            // The arguments are the file system, the provider, the folder, whether a missing
            // folder throws, and the file pattern.
            var loader = new AddinLoader<IGreeter>(_fileSystem, _provider, _addins, true, "*.Addin.dll");
            loader.OnAddinFound += (sender, e) => found.Add(e);

            loader.Load();

            // Exactly one event is raised. AssemblyName is the full path, ClassName is the
            // namespace-qualified type, and Addin is a created instance.
            var addin = Assert.Single(found);
            Assert.Equal(path, addin.AssemblyName);
            Assert.Equal("Acme.Hello", addin.ClassName);
            Assert.Equal("hello", addin.Addin.Greet());
        }

        [Fact]
        public void AddinLoaderThrowsOnAMissingDirectoryOnlyWhenAskedTo()
        {
            string missing = Path.Combine(_root, "None");
            var found = new List<AddinLoaderEventArgs<IGreeter>>();
            // With false, a missing folder is passed over and no events are raised.
            var quiet = new AddinLoader<IGreeter>(_fileSystem, _provider, missing, false, "*.dll");
            quiet.OnAddinFound += (sender, e) => found.Add(e);

            quiet.Load();

            Assert.Empty(found);
            var strict = new AddinLoader<IGreeter>(_fileSystem, _provider, missing, true, "*.dll");
            // With true, the same folder raises DirectoryNotFoundException with the path in its
            // message.
            var exception = Assert.Throws<DirectoryNotFoundException>(strict.Load);
            Assert.Contains(missing, exception.Message);
        }

        [Fact]
        public void CollectibleResolverLoadsAConnectorAndItsLibraryFromTheAddinFolder()
        {
            var factory = new AssemblyResolverFactory(_fileSystem, _provider);
            IAssemblyResolver resolver = factory.GetAssemblyResolver(true);

            // Loaded by assembly name, with the resolver finding the file in the add-in folder.
            var assembly = resolver.LoadAssembly(CompileConnector());

            Assert.True(AssemblyLoadContext.GetLoadContext(assembly).IsCollectible);
            // Loading by full path returns the same Assembly object as loading by name.
            Assert.Same(assembly, resolver.LoadAssembly(Path.Combine(_addins, "Acme.Connectors.Test.dll")));
            var type = assembly.GetType("Acme.Connector");
            Assert.True(ObjectLoaderProvider.IsAssignable<IGreeter>(type));
            // IsAssignable also accepts an interface name as a string. It gives false for a name
            // the type does not implement.
            Assert.True(ObjectLoaderProvider.IsAssignable(type, nameof(IGreeter)));
            Assert.False(ObjectLoaderProvider.IsAssignable(type, "IConnectorReader"));
            // Greet reads the library, which only the add-in folder holds.
            Assert.Equal("hi from lib", _provider.LoadObject<IGreeter>(assembly, "Acme.Connector").Greet());
        }

        [Fact]
        public void RecycleRenewsOnlyTheCollectibleResolver()
        {
            var factory = new AssemblyResolverFactory(_fileSystem, _provider);
            string connector = CompileConnector();
            IAssemblyResolver collectible = factory.GetAssemblyResolver(true);
            IAssemblyResolver nonCollectible = factory.GetAssemblyResolver(false);
            var first = collectible.LoadAssembly(connector);

            // After Recycle, the collectible resolver is a new object and loads a new Assembly for
            // the same name, while the non-collectible resolver stays the same.
            factory.Recycle();

            IAssemblyResolver fresh = factory.GetAssemblyResolver(true);
            Assert.NotSame(collectible, fresh);
            Assert.NotSame(first, fresh.LoadAssembly(connector));
            Assert.Same(nonCollectible, factory.GetAssemblyResolver(false));
        }

        [Fact]
        public void ObjectLoaderCreatesATypeOfANamedAssemblyInTheApplicationFolder()
        {
            // The constructor is internal and rejects null, so the test shows that LoadObject
            // reaches a non-public constructor and passes the extra arguments to it.
            Compile(_app, "Acme.Functions",
                "namespace Acme { public class Functions : Reflection.Tests.IGreeter { private readonly string _name; " +
                "internal Functions(string name) { _name = name ?? throw new System.ArgumentNullException(nameof(name)); } " +
                "public string Greet() => \"hello \" + _name; } }");

            // The arguments are assembly name, type name, then constructor arguments, so "Ann"
            // gives "hello Ann".
            Assert.Equal("hello Ann", _provider.LoadObject<IGreeter>("Acme.Functions", "Acme.Functions", "Ann").Greet());
            // Loading into the default context by name and by full path yields the same Assembly.
            Assert.Same(_provider.LoadAssemblyDefaultContext("Acme.Functions"), _provider.LoadAssemblyDefaultContext(Path.Combine(_app, "Acme.Functions.dll")));
            // The constructor's own exception comes out, not the reflection wrapper.
            Assert.Throws<ArgumentNullException>(() => _provider.LoadObject("Acme.Functions", "Acme.Functions", new object[] { null }));
        }

        private string CompileConnector()
        {
            // The library is compiled first because the connector is compiled against its path.
            // Both files land in the add-in folder.
            string library = Compile(_addins, "Acme.Lib", "namespace Acme.Lib { public static class Words { public static string Hi => \"hi from lib\"; } }");
            Compile(_addins, "Acme.Connectors.Test",
                "namespace Acme { public class Connector : Reflection.Tests.IGreeter { public string Greet() => Acme.Lib.Words.Hi; } }", library);
            // Returns the assembly name, not a path, for the resolvers to look up.
            return "Acme.Connectors.Test";
        }

        private static string Compile(string folder, string assemblyName, string code, params string[] references)
        {
            // TRUSTED_PLATFORM_ASSEMBLIES lists the runtime's assemblies, separated by the
            // platform's path separator. This assembly and any extra references are added, and
            // Distinct drops repeated paths.
            var paths = ((string)AppContext.GetData("TRUSTED_PLATFORM_ASSEMBLIES")).Split(Path.PathSeparator)
                .Append(typeof(IGreeter).Assembly.Location).Concat(references).Distinct();
            var compilation = CSharpCompilation.Create(assemblyName, new[] { CSharpSyntaxTree.ParseText(code) },
                paths.Select(p => MetadataReference.CreateFromFile(p)), new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            string path = Path.Combine(folder, assemblyName + ".dll");
            var result = compilation.Emit(path);
            // On failure, the diagnostics, one per line, become the assertion message.
            Assert.True(result.Success, string.Join(Environment.NewLine, result.Diagnostics));
            return path;
        }
    }
}
