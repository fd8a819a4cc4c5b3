using Syncfusion;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	internal class AssemblyInfo:GridGroupingWebAssembly
	{

	}
}
