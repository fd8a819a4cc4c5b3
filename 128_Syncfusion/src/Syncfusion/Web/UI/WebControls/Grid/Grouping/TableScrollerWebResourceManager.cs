using Syncfusion.Web.UI.WebControls.Shared.Common;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// The collection of the enumerated attributes scripts and path to the scripts 
  /// which used in the control.
	/// </summary>
    public class TableScrollerWebResourceManager : WebResourceManager
    {
        internal const string c_sDefaultScriptResourceRoot = "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Scripts";


        public TableScrollerWebResourceManager(System.Web.UI.Page page)
            : base(page)
		{
            // GetType() is the runtime type, so a subclass resolves scripts from its own assembly.
            SetResourceAssemblyType(EResourceScope.Scripts, GetType());
            // Script names are resolved under this embedded resource root.
            SetResourceRoot(EResourceFileType.Script, EResourceScope.Scripts, c_sDefaultScriptResourceRoot);
    	}
    }
}
