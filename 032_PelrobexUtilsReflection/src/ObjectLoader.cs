using System;
using System.IO;
using System.Reflection;

namespace Pelrobex.Utils.Reflection
{
    /// <summary>
    /// Static loading of assemblies and objects for callers without configuration services: a bare assembly
    /// name is looked up in the program folder, paths are used as given. <see cref="ObjectLoaderProvider"/> does
    /// the same from the configured folders.
    /// </summary>
    public static class ObjectLoader
    {
        public static Assembly LoadAssembly(string assemblyNameOrFile)
        {
            string path = assemblyNameOrFile.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) ? assemblyNameOrFile : assemblyNameOrFile + ".dll";
            if (!Path.IsPathRooted(path))
            {
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
            }
            return Assembly.LoadFrom(path);
        }

        /// <summary>
        /// Loads exactly the file given, not a copy of the same identity loaded from elsewhere.
        /// </summary>
        public static Assembly LoadAssemblyExact(string assemblyPath)
        {
            return Assembly.LoadFile(Path.GetFullPath(assemblyPath));
        }

        public static bool IsAssignable<T>(this Type type)
        {
            return ObjectLoaderProvider.IsAssignable<T>(type);
        }

        public static T LoadObject<T>(this Assembly assemblyFile, string objectName, params object[] parameters)
        {
            try
            {
                // Non-public constructors are allowed; the arguments choose the constructor.
                return (T)assemblyFile.CreateInstance(objectName, false, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, parameters, null, null);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
        }

        public static T LoadObject<T>(string assembly, string objectName, params object[] parameters)
        {
            return LoadObject<T>(LoadAssembly(assembly), objectName, parameters);
        }

        public static object LoadObject(string assembly, string objectName, params object[] parameters)
        {
            return LoadObject<object>(assembly, objectName, parameters);
        }
    }

    /// <summary>
    /// While initialised, an assembly the runtime cannot find is looked for beside the assembly that asks for it,
    /// so an add-in's own dependencies load from the add-in folder.
    /// </summary>
    public static class AssemblyResolver
    {
        private static readonly object _syncLock = new object();
        private static bool _isInitialised;

        public static void InitialiseAssemblyResolver()
        {
            lock (_syncLock)
            {
                if (!_isInitialised)
                {
                    AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolveEventHandler;
                    _isInitialised = true;
                }
            }
        }

        public static void Shutdown()
        {
            lock (_syncLock)
            {
                if (_isInitialised)
                {
                    AppDomain.CurrentDomain.AssemblyResolve -= AssemblyResolveEventHandler;
                    _isInitialised = false;
                }
            }
        }

        private static Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            string folder = string.IsNullOrEmpty(args.RequestingAssembly?.Location) ? null : Path.GetDirectoryName(args.RequestingAssembly.Location);
            if (folder == null)
            {
                return null;
            }
            string file = Path.Combine(folder, new AssemblyName(args.Name).Name + ".dll");
            return File.Exists(file) ? Assembly.LoadFrom(file) : null;
        }
    }
}
