/*
 * Records this assembly's simple name and Assembly object, plus a fixed root namespace. It also
 * supplies a handler with the AppDomain AssemblyResolve signature that maps a requested name to an
 * assembly.
 */
using System;
using System.Reflection;
using System.Web;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Reflection.Emit;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Syncfusion
{
	public class GridGroupingWebAssembly
	{
		public static readonly string Name;
		public static readonly Assembly Assembly;
		public static readonly string RootNamespace;
		
        static GridGroupingWebAssembly()
		{
			RootNamespace = "Syncfusion.Grid.Grouping.Web";
			
			Assembly = typeof(GridGroupingWebAssembly).Assembly;
			string info = Assembly.FullName;
			// FullName puts the simple name before the first comma, so a full name such as "A.B,
			// Version=..., Culture=..." yields "A.B".
			int pos = info.IndexOf(",");
			Name = info.Substring(0, pos);
		}

		public static Assembly AssemblyResolver(object sender, ResolveEventArgs e)
		{
			// These checks are prefix matches taken in this order, so the first listed name that
			// begins the request wins.
			if (e.Name.StartsWith(SharedBaseAssembly.Name))
				return SharedBaseAssembly.Assembly;
			if (e.Name.StartsWith(SharedWebAssembly.Name))
				return SharedWebAssembly.Assembly;
			if (e.Name.StartsWith(GridWindowsAssembly.Name))
				return GridWindowsAssembly.Assembly;
			if (e.Name.StartsWith(GroupingBaseAssembly.Name))
				return GroupingBaseAssembly.Assembly;
			if (e.Name.StartsWith(Name))
				return Assembly;

			//tries to find a loaded assembly by its name
			Assembly[] Assemblies = AppDomain.CurrentDomain.GetAssemblies();
			// The fallback compares the request exactly with each loaded assembly's simple name
			// and full name, and the method returns null if neither matches.
			for (int i=0;i<Assemblies.Length;++i)
				if (Assemblies[i].GetName().Name == e.Name || Assemblies[i].FullName == e.Name)
					return Assemblies[i];

			return null;
		}
	}
}
