/*
 * Internal set of three client actions: sort, group and ungroup.
 */
using System.Web.UI.WebControls;
using System.Web.UI;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	#region ClientEventAction

    internal enum ClientEventAction
	{
		SORT,
		GROUP,
		UNGROUP
	}

	#endregion

}
