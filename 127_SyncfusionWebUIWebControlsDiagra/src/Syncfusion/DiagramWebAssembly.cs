using System;
using System.Reflection;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;
using System.Web.UI.WebControls;
using System.Web;

namespace Syncfusion
{
	/// <summary>
	/// The Diagram Web Assembly class
	/// </summary>
	public class DiagramWebAssembly
	{
        public const string RootVirtualDir = "/Syncfusion_5_0_0_0/";
        public static readonly string Name;
        public static readonly Assembly Assembly;
        public static readonly string RootNamespace;

        static DiagramWebAssembly()
        {
            DiagramWebAssembly.RootNamespace = "Syncfusion.Diagram.Web";
            // The assembly loaded here is the one that holds DiagramWebAssembly; Name and
            // RootNamespace are taken from it and from the literal below.
            DiagramWebAssembly.Assembly = typeof(DiagramWebAssembly).Assembly;
            string fullName = DiagramWebAssembly.Assembly.FullName;
            // FullName has the form "Name, Version=..., Culture=..., PublicKeyToken=...", so the
            // text before the first comma is the simple name.
            int end = fullName.IndexOf(",");
            DiagramWebAssembly.Name = fullName.Substring(0, end);
        }

        /// <summary>
        /// Handler for an AppDomain AssemblyResolve event: the shared base and core assemblies are
        /// matched by prefix first, then any loaded assembly with exactly the requested simple or full
        /// name.
        /// </summary>
        public static Assembly AssemblyResolver(object sender, ResolveEventArgs e)
        {
            // StartsWith lets a full display name with version and culture still match the simple
            // name held in SharedBaseAssembly.Name.
            if (e.Name.StartsWith(SharedBaseAssembly.Name))
                return SharedBaseAssembly.Assembly;
            if (e.Name.StartsWith(CoreAssembly.Name))
                return CoreAssembly.Assembly;
            // e.Name is normally a full display name, so the loaded full name is compared too.
            Assembly[] assemblies = System.AppDomain.CurrentDomain.GetAssemblies();
            for (int i = 0; i < assemblies.Length; i++)
                if (assemblies[i].GetName().Name == e.Name || assemblies[i].FullName == e.Name)
                    return assemblies[i];
            // Returning null lets the runtime continue its own failure handling for the request.
            return null;
        }
	}
}
