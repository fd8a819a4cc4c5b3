using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// The single place that reads the transform definition's reader options and turns them into the
    /// per-format read options consumed by the per-format schema engines.
    /// <para>
    /// This keeps the option <em>semantics</em> independent of the on-disk <em>encoding</em>: moving a format to a
    /// different option encoding becomes a change in one place rather than one per consumer.
    /// </para>
    /// <para>
    /// Note: this maps the options only. It deliberately does not select which format or engine to use.
    /// </para>
    /// </summary>
    public static class SchemaReadOptionsMapper
    {
        /// <summary>
        /// The delimiter assumed for csv detection when the definition does not specify one.
        /// </summary>
        public const string DEFAULT_DELIMITER = ",";

        /// <summary>
        /// Builds csv / xlsx read options from raw option values.
        /// </summary>
        /// <param name="delimiter">csv field delimiter (one character). Ignored for xlsx.</param>
        /// <param name="headerLength">
        /// The header knob: header rows for csv, header columns for xlsx. <c>0</c>/absent means no header.
        /// </param>
        /// <param name="onChangePosition">
        /// The one-based onchange column position from the definition, or empty when not applicable.
        /// Mapped to a zero-based column index.
        /// </param>
        /// <param name="hierarchyType">
        /// How the source data is shaped – flat or hierarchical – resolved separately so detection matches
        /// the reader (see <see cref="HierarchyTypeFromTransform"/>).
        /// </param>
        public static CsvReadOptions Csv(string delimiter, string headerLength, string onChangePosition, eInputReaderHeirarchyType hierarchyType)
        {
            return Fill(new CsvReadOptions(), delimiter, headerLength, onChangePosition, hierarchyType);
        }

        /// <summary>
        /// Csv options materialised from a transform definition, including the footer row count, ragged-right
        /// and unterminated-quote settings.
        /// </summary>
        public static CsvReadOptions CsvFromTransform(TransformDefinition tfmDef)
        {
            return FillFromTransform(new CsvReadOptions(), tfmDef);
        }

        /// <summary>
        /// csv / xlsx options materialised from a transform definition. The csv-family options (delimiter,
        /// header, hierarchy, onchange position) come through the csv mapping; the xlsx worksheet is the
        /// extra xlsx-only option.
        /// </summary>
        public static ExcelReadOptions ExcelFromTransform(TransformDefinition tfmDef)
        {
            ExcelReadOptions options = new ExcelReadOptions { WorksheetId = tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_XL_WORKSHEET_ID) };
            FillFromTransform(options, tfmDef);
            return options;
        }

        /// <summary>Builds json read options. A null/empty path means the read-all root.</summary>
        public static JsonReadOptions Json(string rootPath)
        {
            return new JsonReadOptions { RootPath = string.IsNullOrWhiteSpace(rootPath) ? null : rootPath };
        }

        /// <summary>Json options materialised from a transform definition (RDRINIT_PATH).</summary>
        public static JsonReadOptions JsonFromTransform(TransformDefinition tfmDef)
        {
            return Json(tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT));
        }

        /// <summary>Builds xml read options. A null/empty path means the read-all root.</summary>
        public static XmlReadOptions Xml(string rootPath, List<string> namespaceDeclarations)
        {
            // A whitespace-only root is treated the same as none. A null declaration list becomes
            // an empty one, so consumers never get null.
            return new XmlReadOptions { RootPath = string.IsNullOrWhiteSpace(rootPath) ? null : rootPath, NamespaceDeclarations = namespaceDeclarations ?? new List<string>() };
        }

        /// <summary>
        /// Xml options materialised from a transform definition (RDRINIT_PATH and SELECTNAMESPACE). The
        /// namespace choices are carried here rather than read back from the generated schema, so detection
        /// follows what the user chose instead of re-deriving it from the data it detects.
        /// </summary>
        public static XmlReadOptions XmlFromTransform(TransformDefinition tfmDef)
        {
            List<string> declarations = tfmDef.Options.HasProperty(GlobalResources.XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT)
                ? tfmDef.Options.GetPropertyList(GlobalResources.XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT)
                : new List<string>();

            return Xml(tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT), declarations);
        }

        /// <summary>Db options materialised from a transform definition. A result set has no header.</summary>
        public static DbReadOptions DbFromTransform(TransformDefinition tfmDef)
        {
            return new DbReadOptions
            {
                HierarchyType         = HierarchyTypeFromTransform(tfmDef),
                OnChangeFieldPosition = ToZeroBasedPosition(tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS))
            };
        }

        /// <summary>
        /// Resolves the source data's hierarchy from the definition, defaulting to flat when the definition does
        /// not declare one. Centralised so every format's mapping shapes detection the same way.
        /// </summary>
        public static eInputReaderHeirarchyType HierarchyTypeFromTransform(TransformDefinition tfmDef)
        {
            // If the definition does not declare a hierarchy, the data is treated as flat
            // (Single).
            if (tfmDef.Options.HasProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS))
                return tfmDef.Options.GetProperty<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS);

            return eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;
        }

        /// <summary>Whether a raw header-length value means the source carries a header.</summary>
        public static bool HeaderLengthMeansHeader(string headerLength)
        {
            return ParseCount(headerLength) > 0;
        }

        /// <summary>
        /// Converts a one-based onchange column position to the zero-based index the engines expect. An empty,
        /// unparseable or below-one value maps to the first column.
        /// </summary>
        public static int ToZeroBasedPosition(string oneBasedPosition)
        {
            int parsed;
            // For example, "3" gives 2; "0", "-1", "" and "x" all give 0.
            return int.TryParse(oneBasedPosition, out parsed) && parsed > 0 ? parsed - 1 : 0;
        }

        private static CsvReadOptions Fill(CsvReadOptions options, string delimiter, string headerLength, string onChangePosition, eInputReaderHeirarchyType hierarchyType)
        {
            int headerCount = ParseCount(headerLength);

            // An empty delimiter falls back to a comma.
            options.Delimiter             = string.IsNullOrEmpty(delimiter) ? DEFAULT_DELIMITER : delimiter;
            options.HasHeader             = headerCount > 0;
            // HeaderRows holds the raw count, which for xlsx means header columns.
            options.HeaderRows            = headerCount;
            options.OnChangeFieldPosition = ToZeroBasedPosition(onChangePosition);
            options.HierarchyType         = hierarchyType;
            return options;
        }

        private static CsvReadOptions FillFromTransform(CsvReadOptions options, TransformDefinition tfmDef)
        {
            Fill(options,
                tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_DELIMITER),
                tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HDRLEN),
                tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS),
                HierarchyTypeFromTransform(tfmDef));

            options.FooterRows = ParseCount(tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_FILE_READ_FTRLEN));

            // The parser flags are carried across so the schema is detected with the same parsing the reader uses.
            options.RaggedRight            = GetFlag(tfmDef, GlobalResources.XML_ATTR_CSV_READ_RAGGED);
            options.AllowUnterminatedQuotes = GetFlag(tfmDef, GlobalResources.XML_ATTR_CSV_ALLOWED_UNTERMINATED_QUOTES);

            return options;
        }

        private static bool GetFlag(TransformDefinition tfmDef, string option)
        {
            string raw = tfmDef.Options.GetProperty(option);
            // An absent or empty flag means false; any other text goes through Converter.
            return !string.IsNullOrEmpty(raw) && Converter.ConvertTo<bool>(raw);
        }

        private static int ParseCount(string raw)
        {
            int parsed;
            int.TryParse(raw, out parsed);
            // An unparseable value parses as 0, and negative values are clamped to 0, so counts
            // are never negative.
            return parsed < 0 ? 0 : parsed;
        }
    }
}
