using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Defines tuning options that will enable the csv
    /// schema reader to correctly parse out
    /// a schema definition. For example, it needs to know
    /// where the firstline is, the position of the 
    /// field with the OnChage value, etc.
    /// </summary>
    public class CsvReadOptions
    {
        /// <summary>
        /// Identifies the field delimiter
        /// </summary>
        public string Delimiter { get; set; } = ",";
        /// <summary>
        /// HasHeader and HeaderRows are separate settings. Nothing in this class keeps them
        /// consistent.
        /// </summary>
        public bool HasHeader { get; set; } = true;
        public int HeaderRows { get; set; } = 1;
        /// <summary>
        /// Identifies the position of the change value
        /// </summary>
        public int OnChangeFieldPosition { get; set; }
        public eInputReaderHeirarchyType HierarchyType { get; set; }
        public int FooterRows { get; set; }
        public bool RaggedRight { get; set; }

        /// <summary>
        /// Minimum number of rows the csv schema reader will inspect before concluding the schema.
        /// Generous by default (1000) so that records whose data wasn&apos;t yet exercised by the lead
        /// rows have a chance to surface. Set to 0 to mean &quot;do not stop on row count alone -
        /// require all leaf paths to be observed before stopping&quot; (a workstation-heavy mode useful for
        /// replay-from-file inference). Set to a positive number to retain the legacy fast-path.
        /// </summary>
        public int SampleRowLimit { get; set; } = 1000; // The value to stop at, not the number to read; set to 0 to force binary to scan entire input (or until all leaf paths observed)
        /// <summary>
        /// When the underlying CSV reader (TextFieldParser) throws
        /// &apos;End of Line encountered while in quotes.&apos; when a quoted field is unterminated,
        /// the read normally stops here. Setting this to true instead lets the reader
        /// return what it has accumulated for that line so reading can continue with the remaining rows.
        /// Default false to preserve historical behavior; turn on for messy CDC payloads where a single
        /// malformed record should not abort the whole import.
        /// </summary>
        public bool AllowUnterminatedQuotes { get; set; } = false;



        public CsvReadOptions()
        {
        }




    }
}
