using System;
using System.Reflection;
using Syncfusion;

namespace Syncfusion
{
	/// <remarks>
	/// Just a central place to put reference to the assembly from other classes
	/// </remarks>
    public class GroupingWebAssembly
	{
        /// <summary>
        /// Runs once before first use; Name is the simple name, everything before the first comma
        /// of FullName, so StartsWith checks below match any version or culture of this assembly.
        /// </summary>
        static GroupingWebAssembly()
        {
            // So that the ResolveEventHandler gets only the GroupingWebAssembly requests
            Name = GroupingWebAssembly.Assembly.FullName.Substring(0, GroupingWebAssembly.Assembly.FullName.IndexOf(","));
        }
        
        public static readonly string Name;
        public static readonly System.Reflection.Assembly Assembly = typeof(GroupingWebAssembly).Assembly;
        public static readonly string RootNamespace = "Syncfusion.Grouping.Web";

        /// <summary>
		/// Event handler to resolve the manifest resource requests
		/// </summary>
		/// <param name="sender">The application domain</param>
		/// <param name="e">The arguments passed in</param>
		public static System.Reflection.Assembly AssemblyResolver(object sender, ResolveEventArgs e)
		{
            // Prefix checks run in this order and the first match wins, so a requested name
            // starting with an earlier library's name is never routed to a later one.
            if(e.Name.StartsWith(CoreAssembly.Name)) 
            {
	            return CoreAssembly.Assembly;
            }
            
            if(e.Name.StartsWith(SharedBaseAssembly.Name)) 
            {
	            return SharedBaseAssembly.Assembly;
            }
            if(e.Name.StartsWith(GroupingBaseAssembly.Name)) 
            {
	            return GroupingBaseAssembly.Assembly;
            }
            if(e.Name.StartsWith(SharedWebAssembly.Name)) 
            {
	            return SharedWebAssembly.Assembly;
            }
	
            if(e.Name.StartsWith(Name))
			{
				return Assembly;
			}
            
            System.Reflection.Assembly[] loadedAssemblies = System.AppDomain.CurrentDomain.GetAssemblies();

            // The loaded simple name is compared to the requested string, and the loaded full
            // name too, so a full display name with version also matches here.
            for (int i=0; i<loadedAssemblies.Length; i++)
            {
                if (loadedAssemblies[i].GetName().Name == e.Name || loadedAssemblies[i].FullName == e.Name)
                {
                    return loadedAssemblies[i];
                }
            }

            // Returning null lets the runtime keep looking or report the load failure.
            return null;
		}
	}
}
