using System.Collections.Generic;
using System.Text;

namespace Syncfusion.Telemetry
{
    /// <summary>
    /// Minimal JSON writer that produces the App Insights payload without
    /// depending on runtime type reflection.
    /// </summary>
    internal static partial class TelemetryJson
    {
        /// <summary>
        /// Writes "key":{...} with each entry as a JSON string property.
        /// </summary>
        private static void WriteStringDictionary(StringBuilder sb, string key, IDictionary<string, string> dict)
        {
            sb.Append('"');
            AppendEscaped(sb, key);
            sb.Append("\":{");
            bool first = true;
            foreach (KeyValuePair<string, string> kv in dict)
            {
                // Entries with a null key are skipped, and the comma flag moves only after an
                // entry is written.
                if (kv.Key == null) continue;
                if (!first) sb.Append(',');
                first = false;
                WriteString(sb, kv.Key, kv.Value);
            }
            sb.Append('}');
        }
    }
}
