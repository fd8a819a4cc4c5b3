using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model
{
    // Models for the reader panel's Reload button: a request/response
    // pair for the host's RefreshMetaData action.


    /// <summary>
    /// Request to refresh a reader transform's schema and
    /// return the applied DataSchema's record / field counts.
    /// </summary>
    public class RefreshReaderSchemaRequest
    {
        /// <summary>
        /// The hash starts as an empty string rather than null, so a request built without it still
        /// carries a non-null value.
        /// </summary>
        public string TransformHash { get; set; } = string.Empty;
    }


    /// <summary>
    /// Result of a RefreshMetaData call. Status discriminates the
    /// shapes the response can take; Error carries the message when
    /// the refresh could not be applied.
    /// </summary>
    public class RefreshReaderSchemaResult
    {
        public string       TransformHash { get; set; } = string.Empty;
        /// <summary>
        /// A freshly constructed result reports NotApplicable until a status is assigned.
        /// </summary>
        public RefreshReaderSchemaStatus Status { get; set; } = RefreshReaderSchemaStatus.NotApplicable;
        public string?      Error         { get; set; }
        /// <summary>
        /// The counts default to 0 when the refresh does not set them.
        /// </summary>
        public int          RecordCount   { get; set; }
        public int          FieldCount    { get; set; }

        /// <summary>
        /// Optional projected field names for quick UI display.
        /// Null when unavailable.
        /// </summary>
        public List<string>?   FieldNames    { get; set; }
    }
}
