/*
 * Finds manifest resource streams in an assembly, either by matching the end of each resource name
 * or by building a full name from a type's namespace.
 */
using System;
using System.IO;
using System.Reflection;

namespace Pelrobex.Utils
{
	public class ResourceHelper
	{
		public static bool ContainsResource(string resourceName, Assembly assembly)
		{
			return (GetEmbeddedResource(resourceName, assembly) != null);
		}

		public static Stream GetEmbeddedResource(string resourceName, Assembly assembly)
		{
			string[] resources = assembly.GetManifestResourceNames();
			// GetUpperBound(0) is the last index, so the loop uses <=; an empty list gives -1, and
			// null is returned.
			int len = resources.GetUpperBound(0);

			for (int i = 0; i <= len; i++)
			{
				string resource = resources[i];
				// The first name ending in resourceName wins, so "a.txt" also matches "data.txt".
				if (resource.EndsWith(resourceName))
				{
					return assembly.GetManifestResourceStream(resource);
				}
			}
			return null;
		}

		public static Stream GetEmbeddedResource(Type type, string resourceName, Assembly assembly)
		{
			// For a type in namespace "Foo.Bar" and "x.png", this looks up "Foo.Bar.x.png".
			return assembly.GetManifestResourceStream(type.Namespace + "." + resourceName);
		}
	}
}
