/*
 * Creates objects by type name from assemblies, loaded from a full path or from a DLL name
 * resolved against AssemblyPath. A constructor failure surfaces as the constructor's own
 * exception, not the reflection wrapper.
 */
using System;
using System.IO;
using System.Reflection;

namespace Pelrobex.Connectors45.Sage200
{
	internal class ObjectLoader
	{
		private const string PELROBEX_CONNECTOR_PATTERN = "Pelrobex.";
		public static string AssemblyPath { get; private set; }

		public static T LoadObject<T>(Assembly assemblyFile, string objectName, params object[] parameters)
		{
			try
			{
				// Type lookup is case-sensitive, and public or non-public instance constructors
				// are matched against the parameters.
				return (T)assemblyFile.CreateInstance(objectName, false, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
					parameters, null, null);
			}
			catch (TargetInvocationException e) // we don't want the private connector classes exposed for reflection, so throw our own exceptions
			{
				throw e.InnerException;
			}
		}

		public static object LoadObject(string assembly, string objectName, params object[] parameters) {
			try {
				return LoadObject<object>(LoadAssembly(assembly), objectName, parameters);
			} catch (TargetInvocationException e) {
				throw e.InnerException;
			}
		}

		public static Assembly LoadAssembly(string assemblyName)
		{
			return Assembly.LoadFrom(GetAssemblyPath(assemblyName));
		}

		private static string GetAssemblyPath(string path)
		{
			// A name containing a backslash is used unchanged as a path. Otherwise "Foo" becomes
			// AssemblyPath\Foo.dll.
			return path.Contains(@"\") ? path : Path.Combine(AssemblyPath, path + ".dll");
		}


	}

}
