using System;
using System.Reflection;
#if !NETFRAMEWORK
using System.Runtime.Loader;
#endif
using Pelrobex.Utils.Services;

namespace Pelrobex.Utils.Reflection
{
    /// <summary>
    /// Loads assemblies into the default context and creates objects from them by type name. Bare
    /// assembly names are looked up in the application folder (AssemblyPath); add-ins live in
    /// AddinPath.
    /// </summary>
    public class ObjectLoaderProvider
    {
        private readonly ConfigurationServices _configurationServices;

        public ObjectLoaderProvider(ConfigurationServices configurationServices)
        {
            _configurationServices = configurationServices;
        }

        /// <summary>
        /// The add-in (connector) folder of the configuration.
        /// </summary>
        public string AddinPath => _configurationServices.ConfigurationProvider.AddinDirectory;

        /// <summary>
        /// The configured assembly load folder; when none is set, the folder the program runs from.
        /// </summary>
        public string AssemblyPath
        {
            get
            {
                string path = _configurationServices.ConfigurationProvider.AssemblyLoadDirectory;
                return string.IsNullOrEmpty(path) ? AppDomain.CurrentDomain.BaseDirectory : path;
            }
        }

        public static bool IsAssignable<T>(Type type)
        {
            return typeof(T).IsAssignableFrom(type);
        }

        /// <summary>
        /// Matches an implemented interface by its name only, so an interface loaded in another
        /// load context still counts.
        /// </summary>
        public static bool IsAssignable(Type type, string interfaceName)
        {
            return type.GetInterface(interfaceName) != null;
        }

        /// <summary>
        /// Loads a bare name such as "Pelrobex.Functions" from AssemblyPath, or a rooted path as
        /// given, into the default context.
        /// </summary>
        public Assembly LoadAssemblyDefaultContext(string assemblyNameOrFile)
        {
            string path = assemblyNameOrFile;
            if (!_configurationServices.FileSystem.Path.IsPathRooted(path))
            {
                path = _configurationServices.FileSystem.Path.Combine(AssemblyPath, path.EndsWith(".dll") ? path : path + ".dll");
            }
#if NETFRAMEWORK
            return Assembly.LoadFrom(path);
#else
            return AssemblyLoadContext.Default.LoadFromAssemblyPath(path);
#endif
        }

        public T LoadObject<T>(Assembly assemblyFile, string objectName, params object[] parameters)
        {
            try
            {
                // Non-public constructors are allowed; the arguments choose the constructor.
                return (T)assemblyFile.CreateInstance(objectName, false, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, parameters, null, null);
            }
            catch (TargetInvocationException e)
            {
                // The constructor's own exception is thrown rather than the reflection wrapper.
                throw e.InnerException ?? e;
            }
        }

        public T LoadObject<T>(string assembly, string objectName, params object[] parameters)
        {
            return LoadObject<T>(LoadAssemblyDefaultContext(assembly), objectName, parameters);
        }

        public object LoadObject(string assembly, string objectName, params object[] parameters)
        {
            return LoadObject<object>(assembly, objectName, parameters);
        }
    }
}
