/*
 * Static lookup tables are built once by the type initialiser. They map each input reader type to
 * its editable setup options and to the record attribute names it exposes, and each IO controller
 * type to its editable properties. Lookups for unmapped keys return shared empty lists rather than
 * null, so SupportsReader is the way to tell an unmapped reader from one mapped to no options.
 * Find methods match the Attribute string exactly and return null when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Resources;

namespace Pelrobex.InternalServices.Integration.Controllers;

/// <summary>
/// The options offered by the reader setup form for each input reader type, and a catalogue
/// of the record attributes each reader exposes for validation rule targeting.
/// </summary>
public static class ReaderOptionCatalog
{
	/// <summary>
	/// Sentinel shown to the client in place of a literal tab.
	/// </summary>
	private const string ESCAPED_TAB = @"\t";
	/// <summary>
	/// The literal tab that the CSV delimiter translations swap with ESCAPED_TAB.
	/// </summary>
	private const string TAB = "\t";

	/// <summary>
	/// Shared empty fallbacks handed out through IReadOnlyList returns, so one instance serves
	/// every missed lookup.
	/// </summary>
	private static readonly List<SetupOption> _emptyOptions = new List<SetupOption>();
	private static readonly List<string> _emptyAttributes = new List<string>();

	/// <summary>
	/// Filled once in the static initialiser; no member of this class modifies these dictionaries
	/// afterwards.
	/// </summary>
	private static readonly Dictionary<eInputReaderType, List<SetupOption>> _readerOptions =
		BuildReaderOptions();
	private static readonly Dictionary<eInputReaderType, List<string>> _recordAttributes =
		BuildRecordAttributes();
	private static readonly Dictionary<IOControllerType, List<SetupOption>> _controllerProperties =
		BuildControllerProperties();

	/// <summary>
	/// True for every reader type BuildReaderOptions registers, including those mapped to an empty
	/// list such as eJSONReader or eParameterReader.
	/// </summary>
	public static bool SupportsReader(eInputReaderType readerType)
	{
		return _readerOptions.ContainsKey(readerType);
	}

	/// <summary>
	/// Options offered by a reader type. Empty for readers with no adapter options, and for
	/// types with no option builder at all. A caller for which an empty answer is unsafe checks
	/// <see cref="SupportsReader"/> first.
	/// </summary>
	public static IReadOnlyList<SetupOption> OptionsFor(eInputReaderType readerType)
	{
		return _readerOptions.TryGetValue(readerType, out List<SetupOption> options) ? options : _emptyOptions;
	}

	/// <summary>
	/// Linear scan with exact, case-sensitive string equality on Attribute; returns null when the
	/// reader type is unmapped or no option matches.
	/// </summary>
	public static SetupOption FindOption(eInputReaderType readerType, string attribute)
	{
		return OptionsFor(readerType).FirstOrDefault(option => option.Attribute == attribute);
	}

	/// <summary>
	/// An unmapped reader type gets the shared empty list, indistinguishable from a mapped reader
	/// with no attributes.
	/// </summary>
	public static IReadOnlyList<string> RecordAttributesFor(eInputReaderType readerType)
	{
		return _recordAttributes.TryGetValue(readerType, out List<string> attributes) ? attributes : _emptyAttributes;
	}

	/// <summary>
	/// Controller types not listed in BuildControllerProperties get the shared empty list.
	/// </summary>
	public static IReadOnlyList<SetupOption> ControllerPropertiesFor(IOControllerType controllerType)
	{
		return _controllerProperties.TryGetValue(controllerType, out List<SetupOption> properties) ? properties : _emptyOptions;
	}

	/// <summary>
	/// Same exact-match lookup as FindOption, over controller properties, with null on no match.
	/// </summary>
	public static SetupOption FindControllerProperty(IOControllerType controllerType, string attribute)
	{
		return ControllerPropertiesFor(controllerType).FirstOrDefault(property => property.Attribute == attribute);
	}

	private static Dictionary<eInputReaderType, List<SetupOption>> BuildReaderOptions()
	{
		Dictionary<eInputReaderType, List<SetupOption>> options = new Dictionary<eInputReaderType, List<SetupOption>>();

		// The delimiter option carries its own translations: a stored tab is shown as the escape
		// sequence, and an edited escape is stored back as a tab.
		options[eInputReaderType.eCSVReader] = WithSharedOptions(
			SetupOption.Text(GlobalResources.XML_ATTR_CSV_READ_DELIMITER, EscapeDelimiter, UnescapeDelimiter),
			SetupOption.Boolean(GlobalResources.XML_ATTR_CSV_READ_RAGGED));
		// The Excel reader gets the five shared options plus a worksheet id.
		options[eInputReaderType.eXLReader] = WithSharedOptions(
			SetupOption.Text(GlobalResources.XML_ATTR_XL_WORKSHEET_ID));
		// The XML reader takes only the initial path option, without the shared header, footer or
		// mapping-style set.
		options[eInputReaderType.eXMLReader] = new List<SetupOption> {
			SetupOption.Text(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT) };
		options[eInputReaderType.eXMLReader] = new List<SetupOption> {
			SetupOption.Text(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT) };
		// Registered with an empty list so SupportsReader is true while OptionsFor offers nothing.
		options[eInputReaderType.eJSONReader] = new List<SetupOption>();
		options[eInputReaderType.eHttpRequestReader] = new List<SetupOption> {
			SetupOption.Text("httplistener") };
		// Lists the header, footer, hierarchy and transaction-header options itself rather than
		// calling WithSharedOptions. It therefore gets no mapping-style option, and adds a
		// hierarchy record-type length.
		options[eInputReaderType.eFixedLengthReader] = new List<SetupOption> {
			SetupOption.Integer(GlobalResources.XML_ATTR_CSV_READ_HDRLEN, 0, int.MaxValue),
			SetupOption.Integer(GlobalResources.XML_ATTR_FILE_READ_FTRLEN, 0, int.MaxValue),
			SetupOption.Integer(GlobalResources.XML_ATTR_FIX_READ_HIER_REC_TYPE_LENGTH, 0, int.MaxValue),
			SetupOption.Enumeration<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS),
			SetupOption.Integer(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS, 0, int.MaxValue) };
		// TryNormalise accepts the database read timeout only in the range 0 to 999.
		options[eInputReaderType.eDBReader] = new List<SetupOption> {
			SetupOption.Text(GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT),
			SetupOption.Integer(GlobalResources.XML_ATTR_DB_READ_TIMEOUT_OPT, 0, 999),
			SetupOption.Enumeration<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS),
			SetupOption.Integer(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS, 0, int.MaxValue) };
		options[eInputReaderType.eParameterReader] = new List<SetupOption>();
		options[eInputReaderType.eFormURLEncodedReader] = new List<SetupOption>();

		return options;
	}

	/// <summary>
	/// Shared options come first and the reader-specific ones follow. For CSV the order is header
	/// length, footer length, hierarchy, transaction-header position, mapping style, delimiter,
	/// ragged.
	/// </summary>
	private static List<SetupOption> WithSharedOptions(params SetupOption[] options)
	{
		List<SetupOption> list = new List<SetupOption> {
			SetupOption.Integer(GlobalResources.XML_ATTR_CSV_READ_HDRLEN, 0, int.MaxValue),
			SetupOption.Integer(GlobalResources.XML_ATTR_FILE_READ_FTRLEN, 0, int.MaxValue),
			SetupOption.Enumeration<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS),
			SetupOption.Integer(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS, 0, int.MaxValue),
			SetupOption.Enumeration<MappingStylesType>(GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE) };
		list.AddRange(options);
		return list;
	}

	/// <summary>
	/// Only the XML reader gets a non-empty list here; every other registered reader maps to an
	/// empty one.
	/// </summary>
	private static Dictionary<eInputReaderType, List<string>> BuildRecordAttributes()
	{
		Dictionary<eInputReaderType, List<string>> attributes = new Dictionary<eInputReaderType, List<string>>();

		attributes[eInputReaderType.eCSVReader] = new List<string>();
		attributes[eInputReaderType.eXLReader] = new List<string>();
		attributes[eInputReaderType.eXMLReader] = PathReaderRecordAttributes();
		attributes[eInputReaderType.eXMLReader] = PathReaderRecordAttributes();
		attributes[eInputReaderType.eJSONReader] = new List<string>();
		attributes[eInputReaderType.eHttpRequestReader] = new List<string>();
		attributes[eInputReaderType.eFixedLengthReader] = new List<string>();
		attributes[eInputReaderType.eDBReader] = new List<string>();
		attributes[eInputReaderType.eParameterReader] = new List<string>();
		attributes[eInputReaderType.eFormURLEncodedReader] = new List<string>();

		return attributes;
	}

	/// <summary>
	/// Returns a new list on each call, so no two entries share one list instance.
	/// </summary>
	private static List<string> PathReaderRecordAttributes()
	{
		return new List<string> {
			GlobalResources.XML_ATTR_XML_READ_XPATH,
			GlobalResources.XML_ATTR_XML_READ_REL_PATH,
			GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL };
	}

	/// <summary>
	/// Five controller types are mapped: file, HTTP, email, transaction and database. Any other
	/// type gets the empty list.
	/// </summary>
	private static Dictionary<IOControllerType, List<SetupOption>> BuildControllerProperties()
	{
		Dictionary<IOControllerType, List<SetupOption>> options = new Dictionary<IOControllerType, List<SetupOption>>();

		options[IOControllerType.eFileController] = new List<SetupOption> {
			SetupOption.Text(GlobalResources.XML_ATTR_DIRECTORY_LOC),
			SetupOption.Text(GlobalResources.XML_ATTR_FILE_FILTER),
			SetupOption.Text(GlobalResources.XML_ATTR_ENCODING_METHOD),
			SetupOption.Text("filesystem") };
		// The update operation is built with allowEmpty true, so TryNormalise accepts a blank
		// value for it, while the insert operation needs a defined HttpVerb code. The read post
		// option accepts only integers 0 to 6.
		options[IOControllerType.eHttpController] = new List<SetupOption> {
			SetupOption.Text(GlobalResources.WEBSERVICE_BEHAVIOUR),
			SetupOption.Text("httpheaders"),
			SetupOption.Text(GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL),
			SetupOption.Text(GlobalResources.XML_ATTR_HTTP_IO_CTL_ENCODING),
			SetupOption.Enumeration<HttpVerb>(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_INSERT_OP),
			SetupOption.Text(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_FIELD),
			SetupOption.Text(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_URL),
			SetupOption.Enumeration<HttpVerb>(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_UPDATE_OP, true),
			SetupOption.Text(GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE),
			SetupOption.Integer(GlobalResources.XML_ATTR_HTTP_IO_CTL_READ_POST_OP, 0, 6),
			SetupOption.Text(GlobalResources.XML_ATTR_HTTP_IO_CTL_READ_POST_TEMPLATE),
			SetupOption.Boolean(GlobalResources.XML_ATTR_HTTP_IO_CTL_EVALUATE),
			SetupOption.Text(GlobalResources.XML_ATTR_HTTP_IO_CTL_PROXY) };
		// The preview window is limited to 1 to 365 and the batch size to 1 to 10000; values
		// outside these ranges fail TryNormalise.
		options[IOControllerType.eEmailController] = new List<SetupOption> {
			SetupOption.Text(GlobalResources.XML_ATTR_EMAIL_IO_HOST),
			SetupOption.Text(GlobalResources.XML_ATTR_ENCODING_METHOD),
			SetupOption.Text(GlobalResources.XML_ATTR_EMAIL_IO_FROM_FILTER),
			SetupOption.Text(GlobalResources.XML_ATTR_EMAIL_IO_SUBJECT_FILTER),
			SetupOption.Text(GlobalResources.XML_ATTR_EMAIL_IO_ATTACH_FILTER),
			SetupOption.Boolean(GlobalResources.XML_ATTR_EMAIL_IO_DATA_AS_ATTACHMENT),
			SetupOption.Boolean(GlobalResources.XML_ATTR_EMAIL_IO_DELETE_FROM_SERVER),
			SetupOption.Text(GlobalResources.XML_ATTR_EMAIL_IO_FOLDER),
			SetupOption.Integer(GlobalResources.XML_ATTR_EMAIL_IO_PREVIEW_WINDOW_DAYS, 1, 365),
			SetupOption.Integer(GlobalResources.XML_ATTR_EMAIL_IO_BATCH_SIZE, 1, 10000) };
		options[IOControllerType.eTransactionController] = new List<SetupOption> {
			SetupOption.Text("readfield") };
		// The connection string has only a read translation: values shown to the client pass
		// through JobSecretMasking.MaskConnectionString, while edits are stored as submitted
		// because the write translation is null.
		options[IOControllerType.eDBController] = new List<SetupOption> {
			SetupOption.Text(
				GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR,
				JobSecretMasking.MaskConnectionString,
				null),
			SetupOption.Text("connectparamfields") };

		return options;
	}

	/// <summary>
	/// Example: a stored single tab character becomes the two characters backslash and t for
	/// display; a comma is returned unchanged.
	/// </summary>
	private static string EscapeDelimiter(string delimiter)
	{
		return delimiter == TAB ? ESCAPED_TAB : delimiter;
	}

	/// <summary>
	/// The inverse of EscapeDelimiter: only the exact two-character escape turns back into a tab,
	/// so any other submitted delimiter is stored as it is.
	/// </summary>
	private static string UnescapeDelimiter(string delimiter)
	{
		return delimiter == ESCAPED_TAB ? TAB : delimiter;
	}
}
