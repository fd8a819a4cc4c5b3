// Written from its callers: the parts of TelemetryJson that the class's file uses but does not hold — the
// writer of the Application Insights payload (a JSON array of envelopes) and of escaped JSON strings.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Syncfusion.Telemetry
{
    internal static partial class TelemetryJson
    {
        /// <summary>The envelopes as a JSON array; null for anything else.</summary>
        internal static string Serialize(object value)
        {
            // The type pattern also fails for a null argument, so null gives null here as well.
            if (!(value is IEnumerable<HttpTelemetrySender.ApplicationInsightsEnvelope> envelopes))
                return null;
            var sb = new StringBuilder("[");
            // This flag suppresses the comma before the first envelope, so an empty sequence
            // yields "[]".
            bool first = true;
            foreach (var e in envelopes)
            {
                if (!first) sb.Append(',');
                first = false;
                sb.Append('{');
                WriteString(sb, "name", e.Name);
                // The time is converted to UTC and written in round-trip "o" form, which ends in
                // "Z".
                sb.Append(",\"time\":\"").Append(e.Time.UtcDateTime.ToString("o", CultureInfo.InvariantCulture)).Append("\",");
                WriteString(sb, "iKey", e.InstrumentationKey);
                sb.Append(',');
                // Null tags or properties are written as an empty object {} rather than null.
                WriteStringDictionary(sb, "tags", e.Tags ?? new Dictionary<string, string>());
                sb.Append(",\"data\":{");
                WriteString(sb, "baseType", e.Data?.BaseType);
                // Inside baseData, "ver" is always written as 2; the "}}}" that follows the
                // properties closes baseData, data and the envelope, in that order.
                sb.Append(",\"baseData\":{\"ver\":2,");
                WriteString(sb, "name", e.Data?.BaseData?.Name);
                sb.Append(',');
                WriteStringDictionary(sb, "properties", e.Data?.BaseData?.Properties ?? new Dictionary<string, string>());
                sb.Append("}}}");
            }
            return sb.Append(']').ToString();
        }

        /// <summary>Writes "key":"value" (or "key":null).</summary>
        private static void WriteString(StringBuilder sb, string key, string value)
        {
            sb.Append('"');
            AppendEscaped(sb, key);
            sb.Append("\":");
            // A null value is written unquoted, so WriteString(sb, "name", null) produces
            // "name":null.
            if (value == null)
            {
                sb.Append("null");
                return;
            }
            sb.Append('"');
            AppendEscaped(sb, value);
            sb.Append('"');
        }

        private static void AppendEscaped(StringBuilder sb, string s)
        {
            // A null string writes nothing.
            foreach (char c in s ?? string.Empty)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        else
                            sb.Append(c);
                        break;
                }
            }
        }
    }
}
