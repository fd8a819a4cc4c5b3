using System;
using System.Runtime.InteropServices;

namespace Pelrobex.Data.Interop45
{
	/// <summary>
	/// COM interface for running a transformation over the data of a job instance.
	/// </summary>
	[ComVisible(true)]
	[Guid("A21855D7-42CC-49EA-8093-85528ACDABAC")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ITransformInterop
	{
		/// <summary>
		/// Create a transformation process in prepare for transformation.
		/// </summary>
		/// <param name="jobId">The JobId of the data to be transformed</param>
		/// <param name="instance">The instance of the data being processed</param>
		/// <param name="transformDefinition">The 'currently' selected transformation definition</param>
		/// <param name="data">The XML file to be transformed, or the XML itself in test mode</param>
		/// <param name="testMode">True if the transformation is occuring as part of a test, False for production</param>
		/// <param name="uniqueClientId">A unique Id for the client, used for messaging.</param>
		void CreateController(string jobId, int instance, string transformDefinition, string data, bool testMode, string uniqueClientId);

		/// <summary>
		/// Executes the transformation
		/// </summary>
		void Process();

		/// <summary>
		/// Returns the transformed data: the path of a saved file, or the outer XML of the document in test mode.
		/// </summary>
		string TransformedData();

		/// <summary>
		/// Clean up resources
		/// </summary>
		void Close();
	}
}
