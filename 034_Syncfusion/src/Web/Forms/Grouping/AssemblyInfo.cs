namespace Syncfusion.Web.Forms.Grouping 
{
	internal class AssemblyInfo : Syncfusion.GroupingWebAssembly
	{
	}
}
