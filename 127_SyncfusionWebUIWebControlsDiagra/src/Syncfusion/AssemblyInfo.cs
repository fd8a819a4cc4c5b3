namespace Syncfusion
{
	/// <summary>
	/// Adds nothing to SharedWebAssembly; it only gives the base type an internal concrete name.
	/// </summary>
	internal class AssemblyInfo : SharedWebAssembly
	{
		public AssemblyInfo()
		{
		}
	}
}
