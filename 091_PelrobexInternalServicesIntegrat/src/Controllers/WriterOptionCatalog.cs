/*
 * Holds fixed lookup tables of the setup options each output writer type accepts, the per-record
 * attribute names each writer type reads, and the properties each IO controller type accepts. The
 * three dictionaries are built once when the class is initialized. The public accessors return the
 * stored list for a type, or a shared empty list when the type has no entry, so callers get an
 * empty sequence rather than null. FindOption and FindControllerProperty search those lists by
 * exact attribute name. Two private helpers convert a CSV delimiter between a real tab and its
 * escaped text form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Resources;

namespace Pelrobex.InternalServices.Integration.Controllers
{
    public static class WriterOptionCatalog
    {
        /// <summary>
        /// A verbatim literal, so this is the two characters backslash and t, the form a tab takes
        /// when stored as text; TAB below is the single tab character.
        /// </summary>
        private const string ESCAPED_TAB = @"\t";
        private const string TAB = "\t";
        /// <summary>
        /// These fallbacks are shared by every lookup that misses, so the same instance goes to all
        /// such callers and must stay empty.
        /// </summary>
        private static readonly List<SetupOption> _emptyOptions = new List<SetupOption>();
        private static readonly List<string> _emptyAttributes = new List<string>();
        /// <summary>
        /// Built by static initialization in declaration order before any accessor runs; the
        /// builders use only constants and method groups, so they do not depend on the order of the
        /// other fields.
        /// </summary>
        private static readonly Dictionary<eOutputWriterType, List<SetupOption>> _writerOptions = BuildWriterOptions();
        private static readonly Dictionary<eOutputWriterType, List<string>> _recordAttributes = BuildRecordAttributes();
        private static readonly Dictionary<IOControllerType, List<SetupOption>> _controllerProperties = BuildControllerProperties();

        /// <summary>
        /// This is the only reliable support check, because RecordAttributesFor can return an empty
        /// list even for a supported writer (CSV, fixed length and redirect map to empty lists).
        /// </summary>
        public static bool SupportsWriter(eOutputWriterType writerType)
        {
            return _writerOptions.ContainsKey(writerType);
        }

        /// <summary>
        /// Returns the catalog's own list, not a copy, typed as read-only so callers cannot add to
        /// it without a cast.
        /// </summary>
        public static IReadOnlyList<SetupOption> OptionsFor(eOutputWriterType writerType)
        {
            List<SetupOption> options;
            return _writerOptions.TryGetValue(writerType, out options) ? options : _emptyOptions;
        }

        /// <summary>
        /// Matching uses string equality, which is ordinal and case-sensitive, and takes the first
        /// hit. It returns null both for an unsupported writer type and for an unknown attribute,
        /// and the result cannot tell the two cases apart.
        /// </summary>
        public static SetupOption FindOption(eOutputWriterType writerType, string attribute)
        {
            return OptionsFor(writerType).FirstOrDefault(option => option.Attribute == attribute);
        }

        /// <summary>
        /// Callers must not treat an empty result as meaning the writer type is unsupported.
        /// </summary>
        public static IReadOnlyList<string> RecordAttributesFor(eOutputWriterType writerType)
        {
            List<string> attributes;
            return _recordAttributes.TryGetValue(writerType, out attributes) ? attributes : _emptyAttributes;
        }

        /// <summary>
        /// The HTTP listener controller has an entry with no properties, so its result looks the
        /// same as that of a controller type with no entry.
        /// </summary>
        public static IReadOnlyList<SetupOption> ControllerPropertiesFor(IOControllerType controllerType)
        {
            List<SetupOption> properties;
            return _controllerProperties.TryGetValue(controllerType, out properties) ? properties : _emptyOptions;
        }

        /// <summary>
        /// Same lookup rule as FindOption: exact, case-sensitive match on Attribute, and null when
        /// nothing matches.
        /// </summary>
        public static SetupOption FindControllerProperty(IOControllerType controllerType, string attribute)
        {
            return ControllerPropertiesFor(controllerType).FirstOrDefault(property => property.Attribute == attribute);
        }

        /// <summary>
        /// Each writer's list is its base options followed by its own options in the order written.
        /// Only the CSV delimiter is given a converter pair, so a tab survives as escaped text. The
        /// commit option appears for every writer except redirect and form URL. The Excel first-row
        /// option allows the whole int range.
        /// </summary>
        private static Dictionary<eOutputWriterType, List<SetupOption>> BuildWriterOptions()
        {
            return new Dictionary<eOutputWriterType, List<SetupOption>>
            {
                [eOutputWriterType.eCSVWriter] = WithBaseOptions(
                    SetupOption.Text(GlobalResources.XML_ATTR_CSV_WRITE_DELIMITER, EscapeDelimiter, UnescapeDelimiter),
                    SetupOption.Enumeration<WriterQuoteString>(GlobalResources.XML_ATTR_CSV_WRITE_QUOTE_STRS),
                    SetupOption.Enumeration<eCSVWriterLineDelimiterType>(GlobalResources.XML_ATTR_FIX_WRITE_LINE_DELIM_OPT),
                    SetupOption.Boolean(GlobalResources.XML_ATTR_CSV_WRITE_OUTPUT_HDR),
                    SetupOption.Text(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT)),
                [eOutputWriterType.eXLWriter] = WithBaseOptions(
                    SetupOption.Text(GlobalResources.XML_ATTR_XL_WORKSHEET_ID),
                    SetupOption.Text(GlobalResources.XML_ATTR_XL_WRITE_TEMPLATE_OPT),
                    SetupOption.Enumeration<ExcelVersionType>(GlobalResources.XML_ATTR_XL_WRITE_VERSION_OPT),
                    SetupOption.Integer(GlobalResources.XML_ATTR_XL_WRITE_FIRST_ROW_AT_OPT, int.MinValue, int.MaxValue),
                    SetupOption.Enumeration<XLWriteHeadersType>(GlobalResources.XML_ATTR_XL_WRITE_WRITE_HEADERS_OPT),
                    SetupOption.Text(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT)),
                [eOutputWriterType.eFixedLengthWriter] = WithBaseOptions(
                    SetupOption.Boolean(GlobalResources.XML_ATTR_FIX_WRITE_OUTPUT_HDR_OPT),
                    SetupOption.Text(GlobalResources.XML_ATTR_FIX_WRITE_PAD_OPT),
                    SetupOption.Enumeration<eCSVWriterLineDelimiterType>(GlobalResources.XML_ATTR_FIX_WRITE_LINE_DELIM_OPT),
                    SetupOption.Text(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT)),
                [eOutputWriterType.eRedirectWriter] = WithBaseOptions(
                    SetupOption.Text("redirecturlfield"),
                    SetupOption.Text("redirectstatuscodefield")),
                [eOutputWriterType.eFormURLWriter] = WithBaseOptions(
                    SetupOption.Enumeration<PostURLType>("posttype"),
                    SetupOption.Enumeration<WriterRewriteType>("rewrite"),
                    SetupOption.Text("returnpath"),
                    SetupOption.Boolean("makefileattachment")),
                [eOutputWriterType.eJSONWriter] = WithBaseOptions(
                    SetupOption.Text(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT),
                    SetupOption.Boolean(GlobalResources.JSON_WRITER_OMIT_OUTER_STRUCTURE),
                    SetupOption.Enumeration<WriterRewriteType>("rewrite"),
                    SetupOption.Text("returnpath"),
                    SetupOption.Text(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT)),
                [eOutputWriterType.eXMLWriter] = WithBaseOptions(
                    SetupOption.Text(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT),
                    SetupOption.Boolean(GlobalResources.XML_ATTR_XML_WRITE_OMIT_HEADER),
                    SetupOption.Text(GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE_ATTRIB_NAME),
                    SetupOption.Text(GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE),
                    SetupOption.Text(GlobalResources.XML_ATTR_XML_WRITER_TEMPLATE_OPT),
                    SetupOption.Enumeration<WriterRewriteType>("rewrite"),
                    SetupOption.Text("returnpath"),
                    SetupOption.Text(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT)),
                [eOutputWriterType.eDBWriter] = WithBaseOptions(
                    SetupOption.Enumeration<eDBWriteSqlOperation>(GlobalResources.XML_ATTR_DB_WRITE_OP_TYPE_OPT),
                    SetupOption.Text(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT))
            };
        }

        /// <summary>
        /// The result is always the two shared options first, then the writer-specific ones. For
        /// CSV that makes seven entries, with the delimiter at index 2.
        /// </summary>
        private static List<SetupOption> WithBaseOptions(params SetupOption[] options)
        {
            // Batch size is limited to 0 through 99 for every writer, and the no-transaction flag
            // is always a boolean.
            var result = new List<SetupOption>
            {
                SetupOption.Boolean(GlobalResources.XML_ATTR_WRITER_FILE_NO_TRAN),
                SetupOption.Integer("batchsize", 0, 99)
            };
            // AddRange keeps the caller's order, so the order of the arguments above decides the
            // order of the options in each list.
            result.AddRange(options);
            return result;
        }

        /// <summary>
        /// JSON and XML share the same pair of record attributes, and every writer type in
        /// BuildWriterOptions also has an entry here, so the two tables cover the same eight writer
        /// types.
        /// </summary>
        private static Dictionary<eOutputWriterType, List<string>> BuildRecordAttributes()
        {
            return new Dictionary<eOutputWriterType, List<string>>
            {
                [eOutputWriterType.eCSVWriter] = new List<string>(),
                [eOutputWriterType.eFixedLengthWriter] = new List<string>(),
                [eOutputWriterType.eRedirectWriter] = new List<string>(),
                [eOutputWriterType.eFormURLWriter] = new List<string> { "returnpath" },
                [eOutputWriterType.eXLWriter] = new List<string>
                {
                    GlobalResources.XML_ATTR_XL_WRITE_WRITE_HEADERS_OPT,
                    GlobalResources.XML_ATTR_XL_WRITE_RECORD_ROW_WHITESPACE
                },
                [eOutputWriterType.eJSONWriter] = new List<string>
                {
                    GlobalResources.XML_ATTR_XML_READ_XPATH,
                    "returnpath"
                },
                [eOutputWriterType.eXMLWriter] = new List<string>
                {
                    GlobalResources.XML_ATTR_XML_READ_XPATH,
                    "returnpath"
                },
                [eOutputWriterType.eDBWriter] = new List<string>
                {
                    GlobalResources.XML_ATTR_DB_WRITE_TABLE,
                    GlobalResources.XML_ATTR_DB_WHERE_CLAUSE
                }
            };
        }

        /// <summary>
        /// For the DB connection string, MaskConnectionString takes the slot the CSV delimiter
        /// gives to EscapeDelimiter, and null takes the slot of UnescapeDelimiter. The file and
        /// email controllers share the encoding attribute, and the transaction controller has only
        /// the read field.
        /// </summary>
        private static Dictionary<IOControllerType, List<SetupOption>> BuildControllerProperties()
        {
            return new Dictionary<IOControllerType, List<SetupOption>>
            {
                [IOControllerType.eFileController] = new List<SetupOption>
                {
                    SetupOption.Text(GlobalResources.XML_ATTR_DIRECTORY_LOC),
                    SetupOption.Text(GlobalResources.XML_ATTR_FILE_FILTER),
                    SetupOption.Text(GlobalResources.XML_ATTR_ENCODING_METHOD),
                    SetupOption.Text("filesystem"),
                    SetupOption.Boolean(GlobalResources.XML_ATTR_EVALUATE_FILE_NAME),
                    SetupOption.Boolean(GlobalResources.XML_ATTR_OVERWRITE_EXISTING_FILE),
                    SetupOption.Boolean(GlobalResources.XML_ATTR_OVERWRTITE_SAMEFILE),
                    SetupOption.Boolean(GlobalResources.XML_ATTR_UNICODE_WRITE_BOM),
                    SetupOption.Boolean("autocreatefolder")
                },
                [IOControllerType.eDBController] = new List<SetupOption>
                {
                    SetupOption.Text(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR, JobSecretMasking.MaskConnectionString, null),
                    SetupOption.Text("connectparamfields"),
                    SetupOption.Text("connectparamsamples")
                },
                [IOControllerType.eHttpController] = new List<SetupOption>
                {
                    SetupOption.Text(GlobalResources.WEBSERVICE_BEHAVIOUR),
                    SetupOption.Text("httpheaders"),
                    SetupOption.Text(GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL),
                    SetupOption.Text(GlobalResources.XML_ATTR_HTTP_IO_CTL_ENCODING),
                    SetupOption.Enumeration<HttpVerb>(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_INSERT_OP),
                    SetupOption.Text(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_FIELD),
                    SetupOption.Text(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_URL),
                    SetupOption.Enumeration<HttpVerb>(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_UPDATE_OP, true),
                    SetupOption.Text(GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE),
                    SetupOption.Text(GlobalResources.XML_ATTR_HTTP_IO_CTL_PROXY)
                },
                [IOControllerType.eEmailController] = new List<SetupOption>
                {
                    SetupOption.Text(GlobalResources.XML_ATTR_EMAIL_IO_HOST),
                    SetupOption.Text(GlobalResources.XML_ATTR_ENCODING_METHOD),
                    SetupOption.Text(GlobalResources.XML_ATTR_EMAIL_IO_FROM_FILTER),
                    SetupOption.Text(GlobalResources.XML_ATTR_EMAIL_IO_SUBJECT_FILTER),
                    SetupOption.Text(GlobalResources.XML_ATTR_EMAIL_IO_ATTACH_FILTER),
                    SetupOption.Boolean(GlobalResources.XML_ATTR_EMAIL_IO_DATA_AS_ATTACHMENT),
                    SetupOption.Boolean(GlobalResources.XML_ATTR_EMAIL_IO_DELETE_FROM_SERVER)
                },
                [IOControllerType.eTransactionController] = new List<SetupOption>
                {
                    SetupOption.Text("readfield")
                },
                [IOControllerType.eHttpListenerController] = new List<SetupOption>()
            };
        }

        /// <summary>
        /// Only an exact single tab is replaced: "\t" (one character) becomes backslash-t (two
        /// characters). Any other value, including a comma, a multi-character string or null, comes
        /// back unchanged, because == on strings compares null without throwing.
        /// </summary>
        private static string EscapeDelimiter(string delimiter)
        {
            return delimiter == TAB ? ESCAPED_TAB : delimiter;
        }

        /// <summary>
        /// The inverse of EscapeDelimiter, so escaping and then unescaping gives back the tab. A
        /// delimiter typed as the literal two characters backslash-t is also turned into a real
        /// tab.
        /// </summary>
        private static string UnescapeDelimiter(string delimiter)
        {
            return delimiter == ESCAPED_TAB ? TAB : delimiter;
        }
    }
}
