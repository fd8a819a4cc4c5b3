/*
 * Shared constants for the connector: connection-string and reader option keys, the default
 * gateway URL, filter separators, the date format, XPath locations in gateway responses, push
 * metadata attribute names and record type names. All values are compile-time constants except the
 * two separator arrays, which are static readonly. Other classes read these by name, so changing a
 * value changes the text they send or the paths they search.
 */
namespace Pelrobex.Connectors.Intacct
{
    public class Constants
    {
        public const string CONNECTOR_BITMAP = "Intacct.bmp";
        public const string CONNECT_STR_URL = "Url";
        public const string CONNECT_STR_TRACE = "Trace";
        public const string CONNECT_LOCATION = "Location";
        public const string READER_OPTION_FILTER = "filter";

        public const string SYSCONNECTID = "SYS.SYSCONNECTID";
        public const string IMPORTID = "importid";

        public const string PUSH_META_DOCUMENT = "PushMetaData.xml";

        /// <summary>
        /// Fallback endpoint that BaseUrlProvider returns when it was built without a URL. Lookups
        /// created with a parameterless BaseUrlProvider, as ExchangeRateWriter does, therefore
        /// always go here.
        /// </summary>
        public const string BASE_URL = @"https://api.intacct.com/ia/xml/xmlgw.phtml";

        public const string WS_BEHAVIOUR_ID_PFX = "Intacct_";

        /// <summary>
        /// The spaces are part of each entry, so ' and ' matches but the letters inside a word such
        /// as 'Grand' do not. Only the three listed casings are included; a mixed form like ' aNd '
        /// is absent.
        /// </summary>
        public static readonly string[] FILTER_AND_SEPARATOR = new string[] { " and ", " And ", " AND " };
        /// <summary>
        /// Besides the three casings of the word, a space-padded pipe also counts as an OR
        /// separator.
        /// </summary>
        public static readonly string[] FILTER_OR_SEPARATOR = new string[] { " | ", " or ", " Or ", " OR " };
        /// <summary>
        /// Month first, then day, then a four-digit year. ExchangeRateWriter formats with the
        /// invariant culture, so the written EFFECTIVE_START_DATE and the XPath that searches for
        /// it use exactly the same text.
        /// </summary>
        public const string DATE_FORMAT = "MM/dd/yyyy";

        public const string RDR_OPT_READ_TIMESPAN = "TimeSpan";
        public const string RDR_OPT_READ_TIMESPAN_OPTION = "TimeSpanOption";
        public const string SENDERID = "YOUR_SENDER_ID";
        public const string SENDERPASSWORD = "YOUR_SENDER_PASSWORD";
        public const string CONTROLID = "7a4ce54d-63d4-4433-bf09-92fcb00bxb8b";
        /// <summary>
        /// Absolute paths into a gateway response document. The three error paths look for error
        /// messages at the response, operation and result levels.
        /// </summary>
        public const string RESPONSE_FIELD_NODE_ERRORS = "/response/errormessage";
        public const string RESPONSE_AUTHENTICATION_ERRORS = "/response/operation/errormessage";
        public const string RESPONSE_NODE_FIELD_VALUE_ERRORS = "/response/operation/result/errormessage";
        public const string SESSIONID_RETURNPATH = "/response/operation/result/data/api/sessionid";
        public const string OBJECTLIST_RETURNPATH = "/response/operation/result/data";
        public const string OBJECT_DEFINITION_RETURNPATH = "/response/operation/result/data/Type/Fields";
        /// <summary>
        /// IntacctERPLookup appends '/', the entity name, '/' and the requested field to this path
        /// to locate a lookup value.
        /// </summary>
        public const string DATA_READ_RETURNPATH = "/response/operation/result/data";
        public const string DATA_WRITE_RETURNPATH = "/response/operation/result";
        public const string DATA_UPDATE_RETURNPATH = "/response/operation/result";

        public const string PUSH_XML_WRITE_FUNCTION = "writefunction";
        public const string PUSH_XML_UPDATE_FUNCTION = "updatefunction";
        public const string PUSH_XML_DATA_CHECK_FIELD_NAME = "datacheckfield";

        public const string TRANSACTION_FUNCTION_TYPE = "islegacyfunction";

        public const string LAST_RUNTIME_OPTION_CREATED = "Created";
        public const string LAST_RUNTIME_OPTION_MODIFIED = "Modified";

        public enum SubTotalAmountType
        {
            Amount,
            Percent
        }
    
        public const string TEMP_REPLACESTRING_FOR_AND = "TEMPSTRINGANOPERAT";
        public const string TEMP_REPLACESTRING_FOR_OR = "TEMPSTRINGOOPERAT";

        public const string XPATH = "xpath";
        public const string FIELD_ORDER = "fieldOrder";
        public const string IS_RELATIVE = "isrelative";
        public const string USE_CDATA = "usecdata";
        public const string EXPORT = "export";
        public const string XML_ATTR_LOOKUP = "lookup";
        public const string ISLEGACYCUSTOM = "islegacycustom";

        public const string META_OBJECT_ATTR = "metaobject";

        public const string CUSTOM_FIELD_XPATH_FOR_SOPO = "customfields/customfield/customfieldname";
        public const string CUSTOM_FIELDVALUE = "customfieldvalue";
        public const string XML_ATTR_ISDATE = "isdate";
        public const string XML_ATTR_WRITEBACK_RTN_FLD = "writebackreturnfld";
        public const string XML_ATTR_FILTER_ENTITY = "lookupEntity";
        public const string XML_ATTR_LINE_KEY = "linekey";
        public const string LINE_NUM_ATTR_NAME = "line_num";

        /// <summary>
        /// Record type names. RECORD_NO_FLD matches the RECORDNO field that ExchangeRateWriter
        /// reads and writes.
        /// </summary>
        public const string PURCHASEORDER = "PODOCUMENT";
        public const string SALESORDER = "SODOCUMENT";
        public const string INVDOCUMENT = "INVDOCUMENT";
        public const string ARINVOICE = "ARINVOICE";
        public const string ARPAYMENT = "ARPYMT";
        public const string RECORD_NO_FLD = "RECORDNO";
        public const string TRANSACTION_TYPE = "transactiontype";
    }
}
