/*
 * Holds the CSV reader editor's settings: delimiter, header and footer row counts, ragged-right
 * flag, mapping and hierarchy styles, and change position, along with the option lists for its
 * dropdowns.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class CsvReader : ReaderEditorBase
{
	/// <summary>
	/// Only the flat and implicit hierarchy styles are offered for this reader.
	/// </summary>
	private static readonly eInputReaderHeirarchyType[] SUPPORTED_HIERARCHY_STYLES =
	{
		eInputReaderHeirarchyType.eInputReaderHeirarchyFlat,
		eInputReaderHeirarchyType.eInputReaderHeirarchyImplicit
	};

	private string _delimiter = "";
	private int _headerRows;
	private int _footerRows;
	private bool _raggedRight;
	private int _mappingStyle;
	private int _hierarchyStyle;
	private int _onChangePosition;

	private List<KeyValuePair<int, string>> _mappingStyleItems = [];
	private List<KeyValuePair<int, string>> _hierarchyStyleItems = [];

	private List<KeyValuePair<int, string>> RecordTypeFieldItems { get; } = [];
}
