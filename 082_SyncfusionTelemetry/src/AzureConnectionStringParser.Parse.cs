// Written from its callers: the constructor of AzureConnectionStringParser, which reads the key=value pairs
// of an Application Insights connection string.
using System;

namespace Syncfusion.Telemetry
{
    internal sealed partial class AzureConnectionStringParser
    {
        internal AzureConnectionStringParser(string connectionString)
        {
            foreach (string part in (connectionString ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                if (eq <= 0)
                    continue;
                string key = part.Substring(0, eq).Trim();
                string value = part.Substring(eq + 1).Trim();
                if (key.Equals("InstrumentationKey", StringComparison.OrdinalIgnoreCase))
                    InstrumentationKey = value;
                else if (key.Equals("IngestionEndpoint", StringComparison.OrdinalIgnoreCase))
                    IngestionEndpoint = value;
            }
        }
    }
}
