/*
 * Declares the dual COM interface through which a COM client queries connector add-ins. A
 * connector assembly is loaded once, and every other member then names it by its file name without
 * extension. Where isReader is given, it selects the assembly's reader side or its pusher side.
 */
using System.Runtime.InteropServices;

namespace Pelrobex.Connectors.MetaPresenterInterop
{
	[ComVisible(true)]
	[Guid("74140DA9-3287-4E92-949A-4D5A0F0EF0B5")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IMetaPresenterInterop
	{
		void LoadConnector(string assemblyFile);
		bool ImplementsReader(string assembly);
		bool ImplementsPusher(string assembly);
		/// <summary>
		/// Returns the connector's image in encoded byte form.
		/// </summary>
		byte[] ConnectorBitmap(bool isReader, string assembly);
		string[] CustomRecordAttributes(bool isReader, string assembly);
		string[] CustomFieldAttributes(bool isReader, string assembly);
		void SetConnectorSettings(bool isReader, object system, string assembly);
		string GetImportType(bool isReader, string assembly);
		string SetImportType(bool isReader, string assembly, string importId);
		string MetaDataDocumentXml(bool isReader, string assembly);
		string[] PermittedImportIds(bool isReader, string assembly);
		string PrettifiedConnectorName(bool isReader, string assembly, string language);
		IReaderOptionInterop[] ReaderOptions(string assembly, string language);

		void ValidateReaderSettings(string assembly, string tfmDefString, ref IReaderOptionInterop[] options,
			ref string[] optionValues);
		
		string LicenseGroup(bool isReader, string assembly);
	}
}
