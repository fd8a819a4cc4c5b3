namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Defines tuning options that will enable the json
    /// schema reader to correctly parse out a schema definition.
    /// Inputs are expected to be full JSON documents (not lines) stored as
    /// VARCHAR or BLOB content (for all intents and purposes a full XML
    /// document may also be used).
    /// </summary>
    public class JsonReadOptions
    {

        /// <summary>
        /// Physical column count threshold above which a JSON tabular record
        /// will trigger pivot inference (a single record artifact carrying many
        /// scalar fields whose names act as data rather than schema, e.g.
        /// sensor snapshots). Set to 0 to disable pivot inference.
        /// </summary>
        /// <summary>The path of the element to read from; null reads from the root.</summary>
        public string RootPath { get; set; }

        public int PivotThreshold { get; set; } = 5;
        /// <summary>
        /// The defaults match SchemaField's note of up to three samples.
        /// </summary>
        public int MaxSampleValuesPerPath { get; set; } = 3;
        public int MaxSampleValueLength { get; set; } = 40;

        /// <summary>
        /// 0x0A00000 is 10,485,760 bytes, which is 10 MiB.
        /// </summary>
        public long MaxBytes { get; set; } = 0x0A00000; // 10MB



        public JsonReadOptions()
        {
        }




    }
}
