namespace Pelrobex.Connectors.Sage50 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Sage50Rsrc {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Sage50Rsrc() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Pelrobex.Connectors.Sage50.Sage50Rsrc", typeof(Sage50Rsrc).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sage 50 Connector.
        /// </summary>
        public static string CONNECTOR_NAME {
            get {
                return ResourceManager.GetString("CONNECTOR_NAME", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unexpected decimal format found. Expected: American or British Pounds..
        /// </summary>
        public static string GENERIC_DEC_CONV_ERROR {
            get {
                return ResourceManager.GetString("GENERIC_DEC_CONV_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Field &apos;{0}&apos; supplied as lookup key is undefined or empty..
        /// </summary>
        public static string GENERIC_EMPTY_KEY_FIELD {
            get {
                return ResourceManager.GetString("GENERIC_EMPTY_KEY_FIELD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unexpected error found whilst looking up foreign key(s) for field &apos;{0}&apos;. Expected lookup keys are &apos;{1}&apos;: {2}.
        /// </summary>
        public static string GENERIC_FIELD_LOOKUP_ERR {
            get {
                return ResourceManager.GetString("GENERIC_FIELD_LOOKUP_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error occured resolving identifier in field &apos;{0}&apos;. No corresponding entry found for &apos;{1}&apos;.
        /// </summary>
        public static string GENERIC_FIELD_REFERENCE_ERROR {
            get {
                return ResourceManager.GetString("GENERIC_FIELD_REFERENCE_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Field &apos;{0}&apos; not found on source. No view of field can be determined..
        /// </summary>
        public static string GENERIC_INVALID_FIELD {
            get {
                return ResourceManager.GetString("GENERIC_INVALID_FIELD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unexpected error found whilst attempting to read field &apos;{0}&apos;..
        /// </summary>
        public static string GENERIC_READ_ERROR {
            get {
                return ResourceManager.GetString("GENERIC_READ_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unexpected error found whilst attempting to set field &apos;{0}&apos;..
        /// </summary>
        public static string GENERIC_SET_ERROR {
            get {
                return ResourceManager.GetString("GENERIC_SET_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Endpoint transaction supplied has ID &apos;{0}&apos;. Expected: &apos;{1}&apos;.
        /// </summary>
        public static string INVALID_ENTRY_TRAN_ID {
            get {
                return ResourceManager.GetString("INVALID_ENTRY_TRAN_ID", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid import ID &apos;{0}&apos;. No implementor registered capable of supporting this import..
        /// </summary>
        public static string INVALID_IMPORT_ID {
            get {
                return ResourceManager.GetString("INVALID_IMPORT_ID", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid import type &apos;{0}&apos;. Expected &apos;{1}&apos;..
        /// </summary>
        public static string INVALID_IMPORT_TYPE {
            get {
                return ResourceManager.GetString("INVALID_IMPORT_TYPE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid {0} type &quot;{1}&quot;..
        /// </summary>
        public static string INVALID_INSTRUMENT_TYPE {
            get {
                return ResourceManager.GetString("INVALID_INSTRUMENT_TYPE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to lookup foreign key field &apos;{0}&apos;. No lookup field defined..
        /// </summary>
        public static string LOOKUP_INVALID_SAGE_OBJECT_ERR {
            get {
                return ResourceManager.GetString("LOOKUP_INVALID_SAGE_OBJECT_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &apos;{0}&apos; with value &apos;{1}&apos; not found in Collection &apos;{2}&apos;..
        /// </summary>
        public static string LOOKUP_NO_MATCHING_RESULT {
            get {
                return ResourceManager.GetString("LOOKUP_NO_MATCHING_RESULT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to determine foreign key for &apos;{0}&apos;..
        /// </summary>
        public static string LOOKUP_UNKOWN_TYPE {
            get {
                return ResourceManager.GetString("LOOKUP_UNKOWN_TYPE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nominal Account &apos;{0}&apos; must be 9, format similar to 9999/999..
        /// </summary>
        public static string NOM_ACCT_INVALID_FORMAT {
            get {
                return ResourceManager.GetString("NOM_ACCT_INVALID_FORMAT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No nominal account number supplied..
        /// </summary>
        public static string NOM_ACCT_NO_ACCT_FLD {
            get {
                return ResourceManager.GetString("NOM_ACCT_NO_ACCT_FLD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing Nominal Cash/Journal batch..
        /// </summary>
        public static string NOM_CASH_IMPORT_ERR {
            get {
                return ResourceManager.GetString("NOM_CASH_IMPORT_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nominal Batch Import (defined).
        /// </summary>
        public static string NOM_MAN_ENTRY_DEF_BATCH_TITLE {
            get {
                return ResourceManager.GetString("NOM_MAN_ENTRY_DEF_BATCH_TITLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing nominal manual entry detail..
        /// </summary>
        public static string NOM_MAN_ENTRY_DTL_ERR {
            get {
                return ResourceManager.GetString("NOM_MAN_ENTRY_DTL_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing Nominal Manual Journal: Entry has been discarded..
        /// </summary>
        public static string NOM_MAN_ENTRY_IMP_ERR_DISC {
            get {
                return ResourceManager.GetString("NOM_MAN_ENTRY_IMP_ERR_DISC", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing Nominal Manual Journal: Entry has been saved..
        /// </summary>
        public static string NOM_MAN_ENTRY_IMP_ERR_HELD {
            get {
                return ResourceManager.GetString("NOM_MAN_ENTRY_IMP_ERR_HELD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing Purchase Invoice Detail..
        /// </summary>
        public static string PL_INV_DTL_IMP_ERR {
            get {
                return ResourceManager.GetString("PL_INV_DTL_IMP_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing Purchase Invoice: Invoice has been discarded..
        /// </summary>
        public static string PL_INV_IMP_ERR {
            get {
                return ResourceManager.GetString("PL_INV_IMP_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing Purchase Invoice: Invoice has been saved..
        /// </summary>
        public static string PL_INV_IMP_ERR_SAVED {
            get {
                return ResourceManager.GetString("PL_INV_IMP_ERR_SAVED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing purchase invoice detail tax amount..
        /// </summary>
        public static string PL_INV_TAX_DTL_IMP_ERR {
            get {
                return ResourceManager.GetString("PL_INV_TAX_DTL_IMP_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid supplier account number {0}.
        /// </summary>
        public static string PL_INVALID_SUPPLIER {
            get {
                return ResourceManager.GetString("PL_INVALID_SUPPLIER", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unexpected exception found whilst importing and matching payment detail..
        /// </summary>
        public static string PL_PAYMENT_DETAIL_ERROR {
            get {
                return ResourceManager.GetString("PL_PAYMENT_DETAIL_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unexpected exception found whilst importing payment..
        /// </summary>
        public static string PL_PAYMENT_ERROR {
            get {
                return ResourceManager.GetString("PL_PAYMENT_ERROR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing supplier: Supplier has been discarded..
        /// </summary>
        public static string PL_SUPPLIER_IMP_ERR {
            get {
                return ResourceManager.GetString("PL_SUPPLIER_IMP_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to set Purchase Invoice header &apos;on hold&apos; reason.
        /// </summary>
        public static string PL_SUPPLIER_ON_HOLD {
            get {
                return ResourceManager.GetString("PL_SUPPLIER_ON_HOLD", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing purchase order detail..
        /// </summary>
        public static string POP_ORD_DTL_IMP_ERR {
            get {
                return ResourceManager.GetString("POP_ORD_DTL_IMP_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing purchase order: purchase order has been discarded..
        /// </summary>
        public static string POP_ORD_IMP_ERR {
            get {
                return ResourceManager.GetString("POP_ORD_IMP_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Purchase order updated.
        /// </summary>
        public static string POP_ORD_UPDATE_ERR {
            get {
                return ResourceManager.GetString("POP_ORD_UPDATE_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unavailable stock for product &apos;{0}&apos; x {1}. Expected: &gt;= {1} Actual: {2}.
        /// </summary>
        public static string REQUIRED_STOCK_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("REQUIRED_STOCK_NOT_AVAILABLE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid product code &apos;{0}&apos;..
        /// </summary>
        public static string SC_INVALID_PRODUCT_CODE {
            get {
                return ResourceManager.GetString("SC_INVALID_PRODUCT_CODE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Product &apos;{0}&apos; specified is not an assembly..
        /// </summary>
        public static string SC_PRODUCT_NO_ASSEMBLIES {
            get {
                return ResourceManager.GetString("SC_PRODUCT_NO_ASSEMBLIES", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Adding new customer record failed.
        /// </summary>
        public static string SL_CUST_ADD_CUST_INVALID {
            get {
                return ResourceManager.GetString("SL_CUST_ADD_CUST_INVALID", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing customer: Customer has been discarded..
        /// </summary>
        public static string SL_CUST_IMP_ERR {
            get {
                return ResourceManager.GetString("SL_CUST_IMP_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Finance charge {0} not available to customer {1}.
        /// </summary>
        public static string SL_CUST_INVALID_FIN_CHRG {
            get {
                return ResourceManager.GetString("SL_CUST_INVALID_FIN_CHRG", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing sales invoice detail..
        /// </summary>
        public static string SL_INV_DTL_IMP_ERR {
            get {
                return ResourceManager.GetString("SL_INV_DTL_IMP_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing sales invoice: Invoice has been discarded..
        /// </summary>
        public static string SL_INV_IMP_ERR {
            get {
                return ResourceManager.GetString("SL_INV_IMP_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing sales invoice: Invoice has been saved..
        /// </summary>
        public static string SL_INV_IMP_ERR_SAVED {
            get {
                return ResourceManager.GetString("SL_INV_IMP_ERR_SAVED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Instrument type No must be supplied..
        /// </summary>
        public static string SL_INV_INSTRUMENT_TYPE_MISSING {
            get {
                return ResourceManager.GetString("SL_INV_INSTRUMENT_TYPE_MISSING", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Account Ref &apos;{0}&apos; not found..
        /// </summary>
        public static string SL_INVALID_CUSTOMER {
            get {
                return ResourceManager.GetString("SL_INVALID_CUSTOMER", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to determine receipt instrument type..
        /// </summary>
        public static string SL_RECEIPT_DTL_INVALID_INSTRUMENT_NO {
            get {
                return ResourceManager.GetString("SL_RECEIPT_DTL_INVALID_INSTRUMENT_NO", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unexpected error found whilst importing and matching receipt allocation detail to sales credit..
        /// </summary>
        public static string SL_RECEIPT_IMP_ALLOC_DTL_ERR {
            get {
                return ResourceManager.GetString("SL_RECEIPT_IMP_ALLOC_DTL_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing receipt allocation..
        /// </summary>
        public static string SL_RECEIPT_IMP_ALLOC_ERR {
            get {
                return ResourceManager.GetString("SL_RECEIPT_IMP_ALLOC_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing sales receipt allocation: Allocation has been saved..
        /// </summary>
        public static string SL_RECEIPT_IMP_ALLOC_ERR_SAVED {
            get {
                return ResourceManager.GetString("SL_RECEIPT_IMP_ALLOC_ERR_SAVED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing sales receipt: Receipt has been saved..
        /// </summary>
        public static string SL_RECEIPT_IMP_ERR {
            get {
                return ResourceManager.GetString("SL_RECEIPT_IMP_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing sales receipt: Receipt has been saved..
        /// </summary>
        public static string SL_RECEIPT_IMP_ERR_SAVED {
            get {
                return ResourceManager.GetString("SL_RECEIPT_IMP_ERR_SAVED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creation of Receipts in nominal accounts not currently supported..
        /// </summary>
        public static string SL_RECEIPT_NOM_REC_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("SL_RECEIPT_NOM_REC_NOT_SUPPORTED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing sales order detail..
        /// </summary>
        public static string SOP_ORD_DTL_IMP_ERR {
            get {
                return ResourceManager.GetString("SOP_ORD_DTL_IMP_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing sales order: Sales order has been discarded..
        /// </summary>
        public static string SOP_ORD_IMP_ERR {
            get {
                return ResourceManager.GetString("SOP_ORD_IMP_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Already updated stock item: &apos;{0}&apos;..
        /// </summary>
        public static string SOP_ORDER_INVALID_ITEM {
            get {
                return ResourceManager.GetString("SOP_ORDER_INVALID_ITEM", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing stock transfer: Transfer has been saved.
        /// </summary>
        public static string SOP_STOCK_TRANSFER_IMP_ERR {
            get {
                return ResourceManager.GetString("SOP_STOCK_TRANSFER_IMP_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error importing stock: Stock item has been discarded..
        /// </summary>
        public static string STK_ITM_ERR {
            get {
                return ResourceManager.GetString("STK_ITM_ERR", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to import stock transfer of type &apos;{0}&apos;.
        /// </summary>
        public static string UNSUPPORTED_TRANSFER_TYPE {
            get {
                return ResourceManager.GetString("UNSUPPORTED_TRANSFER_TYPE", resourceCulture);
            }
        }
    }
}
