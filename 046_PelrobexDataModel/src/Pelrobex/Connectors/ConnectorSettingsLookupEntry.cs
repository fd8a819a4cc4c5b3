/*
 * One entry of a lookup table for connector settings. Each entry is identified by a table key and
 * an entry key, and it carries a simple result and ten further result slots.
 */
namespace Pelrobex.Connectors
{
    public class ConnectorSettingsLookupEntry
    {
        /// <summary>
        /// The two keys have no initialiser and start null, unlike every other property here, which
        /// starts as an empty string.
        /// </summary>
        public string TableKey { get; set; }
        public string EntryKey { get; set; }
        public string TableDescription { get; set; } = string.Empty;
        public string EntryDescription { get; set; } = string.Empty;
        public string SimpleResult { get; set; } = string.Empty;
        public string AdditionalResult1 { get; set; } = string.Empty;
        public string AdditionalResult2 { get; set; } = string.Empty;
        public string AdditionalResult3 { get; set; } = string.Empty;
        public string AdditionalResult4 { get; set; } = string.Empty;
        public string AdditionalResult5 { get; set; } = string.Empty;
        public string AdditionalResult6 { get; set; } = string.Empty;
        public string AdditionalResult7 { get; set; } = string.Empty;
        public string AdditionalResult8 { get; set; } = string.Empty;
        public string AdditionalResult9 { get; set; } = string.Empty;
        public string AdditionalResult10 { get; set; } = string.Empty;
    }
}
