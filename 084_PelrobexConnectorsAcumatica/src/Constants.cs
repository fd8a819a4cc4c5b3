/*
 * Holds the shared names of the Acumatica connector: reader option keys, connection string keys,
 * field attribute keys, entity prefixes, and the entity lists and key fields used for attributes,
 * sync and attachments.
 */
using System.Collections.Generic;

namespace Pelrobex.Connectors.Acumatica
{
    internal class Constants
    {
        public const string ACUMATICA_BITMAP = "Acumatica.bmp";
        public const string ACUMATICA_DEFAULT_ENDPOINT = "Default";
        public const string ACUMATICA_ENDPOINT = "SOInvoices";
        /// <summary>
        /// Keys under which reader options are looked up.
        /// </summary>
        public const string READER_OPTION_IS_INQUIRY = "inquiry";
        public const string READER_OPTION_FILTER = "filter";
        public const string READER_OPTION_TOP = "top";
        public const string READER_OPTION_FORCE_STEP_READ = "stepread";
        public const string READER_OPTION_INQUIRY_EXPAND_NAME = "inquiryExpand";

        /// <summary>
        /// Names of the entries read from the connection string.
        /// </summary>
        public const string CONNECT_STR_URL = "Url";
        public const string CONNECT_STR_CLIENT_ID = "ClientId";
        public const string CONNECT_STR_CLIENT_SECRET = "ClientSecret";
        public const string CONNECT_STR_TRACE = "Trace";
        /// <summary>
        /// Attribute keys stored on schema fields; CustomFieldSchemaMerger sets the custom type and
        /// the custom reference, and for custom connectors it also sets import to False.
        /// </summary>
        public const string FLD_ATTRIBUTE_CUSTOM_TYPE = "customType";
        public const string FLD_ATTRIBUTE_CUSTOM_REF = "customReference";
        public const string FLD_ATTRIBUTE_REFERENCE = "reference";
        public const string FLD_ATTRIBUTE_IMPORT = "import";
        public const string FLD_ATTRIBUTE_ATTRIBUTE = "hasAttribute";
        public const string FLD_CONNECT_BRANCH = "SYS.Branch";

        /// <summary>
        /// StockItem and CustomerLocation here are the names that AttributeSchemaMerger also
        /// matches against InventoryItem and Customer definitions.
        /// </summary>
        public static readonly string[] EntityHasAttributes =
        {
            "Customer", "CustomerLocation",
            "Vendor", "StockItem"
        };

        public static readonly string[] EntitiesSupportsSync = {"SalesOrder", "PurchaseOrder"};

        public static readonly string[] EntitiesAttachments = { "SalesOrder", "PurchaseOrder" };

        /// <summary>
        /// Three-letter prefixes that EntityDescriptor matches at the start of an entity string,
        /// e.g. "INQ Customer".
        /// </summary>
        public const string READER_OPTION_ENTITY_TYPE_GET = "GET";
        public const string READER_OPTION_ENTITY_TYPE_INQUIRY = "INQ";

        /// <summary>
        /// Display names paired with the prefixes above.
        /// </summary>
        public const string READER_OPTION_ENTITY_NAME_GET = "Get";
        public const string READER_OPTION_ENTITY_NAME_INQUIRY = "Inquiry";

        /// <summary>
        /// Fields that together identify one record of each listed entity, so a sales order is
        /// keyed by both OrderType and OrderNbr.
        /// </summary>
        public static readonly Dictionary<string, string[]> KeyModel = new Dictionary
            <string, string[]>
            {
                { "SalesOrder", new[] { "OrderType", "OrderNbr" } },
                { "PurchaseOrder", new[] { "OrderType", "OrderNbr" } }
            };

        public const string ACUMATICA_COMPARISON_FIELD = "UpdateComparisonField";
        public const string ATTACHMENT_FILE_NAME = "AttachmentFile";
        public const string ATTACHMENT_FILE_OVERRIDE = "AttachmentFileOverride";
        public const string ATTACHMENT_COMMENT = "AttachmentComment";
        public const string ACUMATICA_ATTACHMENT_FILE_COMMENT_HDR = "PX-CbFileComment";
    }
}
