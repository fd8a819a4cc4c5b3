/*
 * Reflection helpers used by the connector loaders. They load an assembly by exact file path or
 * through Assembly.LoadFrom, create instances through public or non-public constructors, and test
 * whether a type is assignable to another. Constructor failures surface as the inner exception
 * rather than TargetInvocationException.
 */
using System;
using System.IO;
using System.Reflection;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform.InteropDotNetClient
{
    public class ObjectLoader
    {
        private const string PELROBEX_CONFIGURATION_ASSEMBLY = "Pelrobex.Utils.Windows.Implementation.dll";
        private const string PELROBEX_CONNECTOR_PATTERN = "Pelrobex.";
        public static T LoadObject<T>(string assembly, string assemblyLoadPath, string objectName, params object[] parameters)
        {
            return (T)LoadObject(assembly, assemblyLoadPath, objectName, parameters);
        }

        public static T LoadObject<T>(Assembly assemblyFile, string objectName, params object[] parameters)
        {
            try
            {
                // ignoreCase is false, so objectName must be the exact full type name; the
                // constructor is chosen by the arguments' runtime types.
                return (T)assemblyFile.CreateInstance(objectName, false, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, parameters, null, null);
            }
            catch (TargetInvocationException te)
            {
                // Callers see the constructor's own exception, with its stack trace restarting
                // here.
                throw te.InnerException;
            }
        }

        public static object LoadObject(string assembly, string assemblyLoadPath, string objectName, params object[] parameters)
        {
            try
            {
                // Here assembly is an assembly display name, not a file path.
                return AppDomain.CurrentDomain.CreateInstanceAndUnwrap(assembly, objectName, false, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, parameters, null, null);
            }
            catch (TargetInvocationException te)
            {
                throw te.InnerException;
            }
        }

        public static Assembly LoadAssembly(string assemblyName, string assemblyLoadPath)
        {
            // Goes through the load-from context, so the runtime can also find the file's
            // dependencies next to it.
            return Assembly.LoadFrom(GetAssemblyPath(assemblyName, assemblyLoadPath));
        }

        public static Assembly LoadAssemblyExact(string assemblyPath)
        {
            // Loads exactly that file, so a copy of the same assembly at another path loads as a
            // separate assembly.
            return Assembly.LoadFile(assemblyPath);
        }

        public static bool IsAssignable<T>(Type exportedType)
        {
            return typeof(T).IsAssignableFrom(exportedType);
        }

        private static string GetAssemblyPath(string path, string assemblyLoadPath)
        {
            // A name without a directory separator counts as a simple name, e.g. "Foo" in "C:\\Lib"
            // gives "C:\\Lib\\Foo.dll".
            if (path.IndexOf(Path.DirectorySeparatorChar) < 0)
            {
                return Path.Combine(assemblyLoadPath, path + ".dll");
            }

            // Anything with a separator is used as given, with no ".dll" added.
            return path;
        }
    }
}
