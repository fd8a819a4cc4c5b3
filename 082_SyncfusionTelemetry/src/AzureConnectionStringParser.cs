namespace Syncfusion.Telemetry
{
    /// <summary>
    /// Extracts the ingestion endpoint and instrumentation key from an Azure
    /// Application Insights connection string.
    /// </summary>
    internal sealed partial class AzureConnectionStringParser
    {
        /// <summary>Gets the instrumentation key.</summary>
        internal string InstrumentationKey { get; private set; }
        /// <summary>Gets the ingestion endpoint base URL.</summary>
        internal string IngestionEndpoint { get; private set; }
    }
}
