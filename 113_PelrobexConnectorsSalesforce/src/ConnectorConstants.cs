/*
 * Shared string constants for the Salesforce connector: field and option names, the
 * If-Modified-Since request header name, and a date format that renders a time as an HTTP-style
 * GMT date for that header.
 */
namespace Pelrobex.Connectors.Salesforce
{
    public static class ConnectorConstants
    {
        public const string FIELD_ID = "Id";
        public const string PARENT_FIELD_ID = "ParentId";
        public const string OPTION_LAST_META_QUERY = "lastmetaquery";
        public const string FIELD_EXTERNAL_ID = "externalid";
        public const string FIELD_UPDATEABLE = "updateable";
        /// <summary>
        /// The literal 'GMT' is only appended as text and nothing converts the time, so the value
        /// must already be in UTC before it is formatted.
        /// </summary>
        public const string UTC_FORMAT = "ddd, dd MMM yyyy HH:mm:ss 'GMT'";
        public const string OPTION_LAST_META_QUERY_HEADER = "If-Modified-Since";
        public const string OPTION_CONTENT_TYPE = "ContentType";
        public const string OPTION_ACCEPT = "Accept";
    }
}
