using System;
using System.Runtime.InteropServices;

namespace Pelrobex.Data.Interop45
{
	// -----------------------------------------------------------------------
	/// <summary>
	/// COM interface for reading records from a connector reader.
	/// </summary>
	// -----------------------------------------------------------------------
	[ComVisible(true)]
	[Guid("FF835E56-4232-4876-B7E9-BD5C3D366900")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IReaderInterop
	{
		/// <summary>
		/// Initialise the transformation to transform the data into the required format.
		/// </summary>
		/// <param name="jobId">The Job Id being processed</param>
		/// <param name="instance">The instance of the data being process</param>
		/// <param name="transformDefinition">The XML definition of the transformation to be applied</param>
		/// <param name="testMode">Indicates if we are running in a test transformation mode</param>
		void Initialise(string jobId, int instance, string transformDefinition,bool testMode);

		/// <summary>
		/// The number of records being read
		/// </summary>
		int RecordCount{get;}

		/// <summary>
		/// The source being read
		/// </summary>
		string Source{get;}

		/// <summary>
		/// Move to the next record in the sequence
		/// </summary>
		/// <returns>True if sucessful, False if EOF</returns>
		bool MoveNext();

		/// <summary>
		/// Gets the values for the fields listed
		/// </summary>
		/// <param name="fieldIds">The list of field ids</param>
		/// <returns>An array of values</returns>
		string[] GetValues(ref string[] fieldIds);

		/// <summary>
		/// Moves to a child level
		/// </summary>
		/// <param name="recordId">The record id to step to</param>
		/// <returns>True if sucessful, False if fails</returns>
		bool MoveChild(string recordId);

		/// <summary>
		/// Step up to the next level
		/// </summary>
		/// <returns>True if sucessful, False if fails</returns>
		bool MoveParent();

		/// <summary>
		/// Clean up resources
		/// </summary>
		void Close();
	}
}
