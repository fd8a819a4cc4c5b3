// Resource class for UtilsRsrc.resx, which the tree lacked: the texts this part's code reads.
namespace Pelrobex.Utils {
    /// <summary>
    /// Strongly typed access to one embedded string table. Each static property passes its own key
    /// to the shared ResourceManager together with the optional Culture, so callers read localized
    /// text as plain properties. Nothing is stored per instance, and every read calls GetString
    /// again; caching of the loaded resource sets is left to ResourceManager.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class UtilsRsrc {
        
        /// <summary>
        /// Null until the first read of ResourceManager creates it, and then reused for every
        /// lookup. The null check and the assignment are not locked, so concurrent first reads may
        /// each build a manager; the one assigned last is kept, and both read the same embedded
        /// resources.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Stays null unless Culture is set. GetString given a null culture uses the calling
        /// thread's CurrentUICulture, so by default each lookup follows the UI language of
        /// whichever thread reads the property.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Internal, so code outside this assembly cannot create instances; every member is static,
        /// so an instance would carry nothing anyway.
        /// </summary>
        internal UtilsRsrc() {
        }
        
        /// <summary>
        /// The base name must equal the manifest name of the embedded resources: the namespace
        /// followed by the resx name. If the two drift apart, the first lookup throws
        /// MissingManifestResourceException instead of returning null.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // ReferenceEquals compares references directly, so no overloaded equality operator
                // can run during this null test.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // typeof(UtilsRsrc).Assembly ties the lookup to the assembly that defines this
                    // class, whichever assembly reads the property, so the resx must be embedded
                    // here and not in a caller.
                    resourceMan = new global::System.Resources.ResourceManager("Pelrobex.Utils.UtilsRsrc", typeof(UtilsRsrc).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Static, so a value set here applies to every later lookup on every thread, not only the
        /// caller's. Setting it back to null returns to each thread's UI culture. For example, with
        /// fr-FR set, a lookup tries the fr-FR resources, then fr, then the neutral resources, and
        /// takes the first that holds the key.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // Only the field changes; the ResourceManager is neither rebuilt nor cleared.
                // Resource sets it has already loaded stay cached, and sets for the new culture
                // load on demand at the next lookup.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// The string literal, not the property name, is what must match the resx entry. Renaming
        /// the property alone keeps lookups working, while changing the literal needs the same
        /// change in the resx. A key that no culture in the fallback chain holds comes back as
        /// null, not as an exception.
        /// </summary>
        public static string AGGREGATE_MESSAGE_HDR {
            get {
                return ResourceManager.GetString("AGGREGATE_MESSAGE_HDR", resourceCulture);
            }
        }

        public static string ATTACHMENTS_COPY_TO_ARRAY_TOO_SMALL {
            get {
                return ResourceManager.GetString("ATTACHMENTS_COPY_TO_ARRAY_TOO_SMALL", resourceCulture);
            }
        }

        public static string ATTACHMENTS_INVALID_FILE {
            get {
                return ResourceManager.GetString("ATTACHMENTS_INVALID_FILE", resourceCulture);
            }
        }

        /// <summary>
        /// As with every entry here, the value comes back as raw text; this class parses and checks
        /// nothing, so any conversion or validation is up to the code that reads the property.
        /// </summary>
        public static string AppHostConnectionString {
            get {
                return ResourceManager.GetString("AppHostConnectionString", resourceCulture);
            }
        }

        public static string AppHostTest {
            get {
                return ResourceManager.GetString("AppHostTest", resourceCulture);
            }
        }

        public static string BaseUrl {
            get {
                return ResourceManager.GetString("BaseUrl", resourceCulture);
            }
        }

        public static string CONFIG_IIS_DCOM_ADD {
            get {
                return ResourceManager.GetString("CONFIG_IIS_DCOM_ADD", resourceCulture);
            }
        }

        public static string CONFIG_IIS_DCOM_REMOVE {
            get {
                return ResourceManager.GetString("CONFIG_IIS_DCOM_REMOVE", resourceCulture);
            }
        }

        public static string CONFIG_IIS_DCOM_RESTORE {
            get {
                return ResourceManager.GetString("CONFIG_IIS_DCOM_RESTORE", resourceCulture);
            }
        }

        public static string CONFIG_IIS_GRP_ADD {
            get {
                return ResourceManager.GetString("CONFIG_IIS_GRP_ADD", resourceCulture);
            }
        }

        public static string CONFIG_IIS_GRP_REMOVE {
            get {
                return ResourceManager.GetString("CONFIG_IIS_GRP_REMOVE", resourceCulture);
            }
        }

        public static string CONFIG_IIS_GRP_RESTORE {
            get {
                return ResourceManager.GetString("CONFIG_IIS_GRP_RESTORE", resourceCulture);
            }
        }

        public static string CONFIG_MISSING_IIS_GRP {
            get {
                return ResourceManager.GetString("CONFIG_MISSING_IIS_GRP", resourceCulture);
            }
        }

        public static string CONNECT_STRING_PARSE_INVALID_TOKEN_FMT {
            get {
                return ResourceManager.GetString("CONNECT_STRING_PARSE_INVALID_TOKEN_FMT", resourceCulture);
            }
        }

        public static string CONNECT_STRING_UNDETERMINED_TYPE {
            get {
                return ResourceManager.GetString("CONNECT_STRING_UNDETERMINED_TYPE", resourceCulture);
            }
        }

        public static string CONVERTER_CANNOT_CONVERT_BINARY {
            get {
                return ResourceManager.GetString("CONVERTER_CANNOT_CONVERT_BINARY", resourceCulture);
            }
        }

        public static string CONVERTER_CANNOT_CONVERT_ENUM {
            get {
                return ResourceManager.GetString("CONVERTER_CANNOT_CONVERT_ENUM", resourceCulture);
            }
        }

        public static string CONVERTER_DATE_TO_SQL_INVALID_FORMAT {
            get {
                return ResourceManager.GetString("CONVERTER_DATE_TO_SQL_INVALID_FORMAT", resourceCulture);
            }
        }

        public static string CSV_PARSE_EOF {
            get {
                return ResourceManager.GetString("CSV_PARSE_EOF", resourceCulture);
            }
        }

        public static string CSV_PARSE_UNTERMINATED_QUOTE {
            get {
                return ResourceManager.GetString("CSV_PARSE_UNTERMINATED_QUOTE", resourceCulture);
            }
        }

        /// <summary>
        /// Shares the raw-text rule of the other entries: an empty or null result reaches the
        /// caller as it is, with no default put in its place here.
        /// </summary>
        public static string ConnectionString {
            get {
                return ResourceManager.GetString("ConnectionString", resourceCulture);
            }
        }

        public static string DB_DATA_LOAD_STATUS {
            get {
                return ResourceManager.GetString("DB_DATA_LOAD_STATUS", resourceCulture);
            }
        }

        public static string EMAIL_INVALID_MIME_LOCATION {
            get {
                return ResourceManager.GetString("EMAIL_INVALID_MIME_LOCATION", resourceCulture);
            }
        }

        public static string EMAIL_POP3_COULD_NO_CONNECT {
            get {
                return ResourceManager.GetString("EMAIL_POP3_COULD_NO_CONNECT", resourceCulture);
            }
        }

        public static string EMAIL_POP3_ERROR_GETTING_UIDLS {
            get {
                return ResourceManager.GetString("EMAIL_POP3_ERROR_GETTING_UIDLS", resourceCulture);
            }
        }

        public static string EMAIL_SERVER_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("EMAIL_SERVER_NOT_SUPPORTED", resourceCulture);
            }
        }

        public static string EMAIL_TEMPLATE_ILL_FORMED {
            get {
                return ResourceManager.GetString("EMAIL_TEMPLATE_ILL_FORMED", resourceCulture);
            }
        }

        public static string EMAIL_TEMPLATE_OPEN_ERROR {
            get {
                return ResourceManager.GetString("EMAIL_TEMPLATE_OPEN_ERROR", resourceCulture);
            }
        }

        public static string ERROR_EMAIL_SETTINGS_NOT_FOUND {
            get {
                return ResourceManager.GetString("ERROR_EMAIL_SETTINGS_NOT_FOUND", resourceCulture);
            }
        }

        public static string ERROR_FIELD_CONVERSION {
            get {
                return ResourceManager.GetString("ERROR_FIELD_CONVERSION", resourceCulture);
            }
        }

        public static string ERROR_MAIL_UNHANDLED_ERROR {
            get {
                return ResourceManager.GetString("ERROR_MAIL_UNHANDLED_ERROR", resourceCulture);
            }
        }

        public static string EXECUTION_THROTTLE_SIZE {
            get {
                return ResourceManager.GetString("EXECUTION_THROTTLE_SIZE", resourceCulture);
            }
        }

        public static string FILE_UTIL_CANNOT_CREATE_TEMP_FILE {
            get {
                return ResourceManager.GetString("FILE_UTIL_CANNOT_CREATE_TEMP_FILE", resourceCulture);
            }
        }

        public static string FILE_UTIL_DELETE_FILE_EXCEPTION {
            get {
                return ResourceManager.GetString("FILE_UTIL_DELETE_FILE_EXCEPTION", resourceCulture);
            }
        }

        public static string FLUENT_SESSION_FACTORY_EXCEPTION {
            get {
                return ResourceManager.GetString("FLUENT_SESSION_FACTORY_EXCEPTION", resourceCulture);
            }
        }

        public static string IMAN_DB_CANNOT_CREATE_OLD_VERSION {
            get {
                return ResourceManager.GetString("IMAN_DB_CANNOT_CREATE_OLD_VERSION", resourceCulture);
            }
        }

        public static string IMAN_DB_NOT_CURRENT {
            get {
                return ResourceManager.GetString("IMAN_DB_NOT_CURRENT", resourceCulture);
            }
        }

        public static string IMAN_DB_OUT_OF_RANGE {
            get {
                return ResourceManager.GetString("IMAN_DB_OUT_OF_RANGE", resourceCulture);
            }
        }

        public static string INVALID_FILE_NAME {
            get {
                return ResourceManager.GetString("INVALID_FILE_NAME", resourceCulture);
            }
        }

        public static string INVALID_PROXY_SERVER {
            get {
                return ResourceManager.GetString("INVALID_PROXY_SERVER", resourceCulture);
            }
        }

        public static string INVALID_SQL_COMPAT_LEVEL_RESULT {
            get {
                return ResourceManager.GetString("INVALID_SQL_COMPAT_LEVEL_RESULT", resourceCulture);
            }
        }

        public static string INVALID_SQL_VERSION_RESULT {
            get {
                return ResourceManager.GetString("INVALID_SQL_VERSION_RESULT", resourceCulture);
            }
        }

        public static string LOOKUP_TABLE_RESULT_DEF_LBL {
            get {
                return ResourceManager.GetString("LOOKUP_TABLE_RESULT_DEF_LBL", resourceCulture);
            }
        }

        public static string MAIL_SERVER_NONE_DEFINED {
            get {
                return ResourceManager.GetString("MAIL_SERVER_NONE_DEFINED", resourceCulture);
            }
        }

        public static string NHIBERNATE_SESSION_FACTORY_NOT_INITIATED {
            get {
                return ResourceManager.GetString("NHIBERNATE_SESSION_FACTORY_NOT_INITIATED", resourceCulture);
            }
        }

        public static string NO_MATCHING_EXCEPTION {
            get {
                return ResourceManager.GetString("NO_MATCHING_EXCEPTION", resourceCulture);
            }
        }

        public static string NS_TABLE_EMPTY_TABLE {
            get {
                return ResourceManager.GetString("NS_TABLE_EMPTY_TABLE", resourceCulture);
            }
        }

        public static string NS_TABLE_TOO_MANY_SEGMENTS {
            get {
                return ResourceManager.GetString("NS_TABLE_TOO_MANY_SEGMENTS", resourceCulture);
            }
        }

        public static string OM_PARENT_REF_DICT_SET_KEY_MISMATCH {
            get {
                return ResourceManager.GetString("OM_PARENT_REF_DICT_SET_KEY_MISMATCH", resourceCulture);
            }
        }

        /// <summary>
        /// StringUtils.ReplaceTokens, in strict mode, formats this text with the unmatched token as
        /// {0} and the number of supplied values as {1}. For example, "%3" with two values gives
        /// the arguments "%3" and 2. If the text uses a placeholder above {1}, string.Format throws
        /// FormatException; if the key is missing, the null text makes it throw
        /// ArgumentNullException. In both cases that exception escapes instead of
        /// ReplaceTokenFormatException, so the text must keep within those two placeholders.
        /// </summary>
        public static string REPLACE_TOKEN_NO_VALUE {
            get {
                return ResourceManager.GetString("REPLACE_TOKEN_NO_VALUE", resourceCulture);
            }
        }

        public static string RESET_HTTP_IFMODSINCE_CONV_ERR {
            get {
                return ResourceManager.GetString("RESET_HTTP_IFMODSINCE_CONV_ERR", resourceCulture);
            }
        }

        public static string RESET_HTTP_INVALID_URL {
            get {
                return ResourceManager.GetString("RESET_HTTP_INVALID_URL", resourceCulture);
            }
        }

        public static string RSA_KEYS_ALREADY_INITIALISED {
            get {
                return ResourceManager.GetString("RSA_KEYS_ALREADY_INITIALISED", resourceCulture);
            }
        }

        public static string SMTP_SERVER_TEST_EML_BODY {
            get {
                return ResourceManager.GetString("SMTP_SERVER_TEST_EML_BODY", resourceCulture);
            }
        }

        public static string SMTP_SERVER_TEST_EML_BODY_EASTER_EGG_JACKIE {
            get {
                return ResourceManager.GetString("SMTP_SERVER_TEST_EML_BODY_EASTER_EGG_JACKIE", resourceCulture);
            }
        }

        public static string SMTP_SERVER_TEST_EML_BODY_EASTER_EGG_SOUP {
            get {
                return ResourceManager.GetString("SMTP_SERVER_TEST_EML_BODY_EASTER_EGG_SOUP", resourceCulture);
            }
        }

        public static string SMTP_SERVER_TEST_EML_SUBJECT {
            get {
                return ResourceManager.GetString("SMTP_SERVER_TEST_EML_SUBJECT", resourceCulture);
            }
        }

        public static string SQL_COMPATIBILITY_LEVEL_UNSUPPORTED {
            get {
                return ResourceManager.GetString("SQL_COMPATIBILITY_LEVEL_UNSUPPORTED", resourceCulture);
            }
        }

        public static string SQL_EXCEPTION_DUP_KEY {
            get {
                return ResourceManager.GetString("SQL_EXCEPTION_DUP_KEY", resourceCulture);
            }
        }

        public static string SQL_SERVER_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("SQL_SERVER_NOT_SUPPORTED", resourceCulture);
            }
        }

        public static string SQL_SERVER_VERSION_UNSUPPORTED {
            get {
                return ResourceManager.GetString("SQL_SERVER_VERSION_UNSUPPORTED", resourceCulture);
            }
        }

        /// <summary>
        /// Each key with this prefix is its own entry. Nothing here builds a key from parts, so
        /// adding another one needs both a new resx string and a new property with the exact
        /// literal.
        /// </summary>
        public static string SQLServerVersionEnum_SQLServer2005 {
            get {
                return ResourceManager.GetString("SQLServerVersionEnum_SQLServer2005", resourceCulture);
            }
        }

        public static string SQLServerVersionEnum_SQLServer2008 {
            get {
                return ResourceManager.GetString("SQLServerVersionEnum_SQLServer2008", resourceCulture);
            }
        }

        public static string SQLServerVersionEnum_SQLServer2012 {
            get {
                return ResourceManager.GetString("SQLServerVersionEnum_SQLServer2012", resourceCulture);
            }
        }

        public static string SQLServerVersionEnum_SQLServer2014 {
            get {
                return ResourceManager.GetString("SQLServerVersionEnum_SQLServer2014", resourceCulture);
            }
        }

        public static string SQLServerVersionEnum_SQLServer2016 {
            get {
                return ResourceManager.GetString("SQLServerVersionEnum_SQLServer2016", resourceCulture);
            }
        }

        public static string SQLServerVersionEnum_SQLServer2017 {
            get {
                return ResourceManager.GetString("SQLServerVersionEnum_SQLServer2017", resourceCulture);
            }
        }

        public static string SQLServerVersionEnum_SQLServer2019 {
            get {
                return ResourceManager.GetString("SQLServerVersionEnum_SQLServer2019", resourceCulture);
            }
        }

        public static string SQLServerVersionEnum_SQLServer2022 {
            get {
                return ResourceManager.GetString("SQLServerVersionEnum_SQLServer2022", resourceCulture);
            }
        }

        public static string SQLServerVersionEnum_SQLServer2025 {
            get {
                return ResourceManager.GetString("SQLServerVersionEnum_SQLServer2025", resourceCulture);
            }
        }

        /// <summary>
        /// Two separate keys whose names both mention an unterminated quote; each resolves on its
        /// own, so editing one text leaves the other unchanged.
        /// </summary>
        public static string STR_SPLIT_UNTERMINATED_QUOTE {
            get {
                return ResourceManager.GetString("STR_SPLIT_UNTERMINATED_QUOTE", resourceCulture);
            }
        }

        /// <summary>
        /// Returned as text like every entry; turning it into a number or a time span, and handling
        /// a null or badly formed value, is left to the reader.
        /// </summary>
        public static string StateTokenLifeTime {
            get {
                return ResourceManager.GetString("StateTokenLifeTime", resourceCulture);
            }
        }

        public static string TEXT_UTL_DESERIALISE_PARSE_ERROR {
            get {
                return ResourceManager.GetString("TEXT_UTL_DESERIALISE_PARSE_ERROR", resourceCulture);
            }
        }

        public static string URI_BUILD_SECOND_FRAG_CONTAINS_QUERY {
            get {
                return ResourceManager.GetString("URI_BUILD_SECOND_FRAG_CONTAINS_QUERY", resourceCulture);
            }
        }

        public static string URI_UTIL_BUILD_URL_BOTH_NULL {
            get {
                return ResourceManager.GetString("URI_UTIL_BUILD_URL_BOTH_NULL", resourceCulture);
            }
        }

        /// <summary>
        /// Its text is looked up in resourceCulture as that field stands at the moment of the read,
        /// so a Culture change made between two reads changes the language of the second.
        /// </summary>
        public static string UTIL_FILE_CONFIG_SETTING_CONVERSION_ERR {
            get {
                return ResourceManager.GetString("UTIL_FILE_CONFIG_SETTING_CONVERSION_ERR", resourceCulture);
            }
        }

        public static string UTIL_FILE_ILLFORMED_LAYOUT {
            get {
                return ResourceManager.GetString("UTIL_FILE_ILLFORMED_LAYOUT", resourceCulture);
            }
        }

        public static string XML_HELPER_CANNOT_LOAD_FILE {
            get {
                return ResourceManager.GetString("XML_HELPER_CANNOT_LOAD_FILE", resourceCulture);
            }
        }

        public static string XML_HELPER_NODE_TO_XPATH_INVALID_CHILD {
            get {
                return ResourceManager.GetString("XML_HELPER_NODE_TO_XPATH_INVALID_CHILD", resourceCulture);
            }
        }

        /// <summary>
        /// The last entry follows the same pattern as all the others: one key literal, one
        /// GetString call, and a null result when the key is absent from every culture in the
        /// fallback chain.
        /// </summary>
        public static string XML_HELPER_NODE_TO_XPATH_ORPHAN {
            get {
                return ResourceManager.GetString("XML_HELPER_NODE_TO_XPATH_ORPHAN", resourceCulture);
            }
        }
    }
}
