/*
 * Declares the dual COM interface for one reader option: an identifier and a display label, set
 * through Init.
 */
using System;
using System.Runtime.InteropServices;

namespace Pelrobex.Connectors.MetaPresenterInterop
{
	[ComVisible(true)]
	[Guid("581BA61A-185C-4409-BACC-21BAE71A1F3B")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IReaderOptionInterop
	{
		void Init(string id, string label);
		string Id { get; }
		string Label { get; }
	}
}
