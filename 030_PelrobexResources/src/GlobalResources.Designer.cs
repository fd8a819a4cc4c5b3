namespace Pelrobex.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class GlobalResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal GlobalResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Pelrobex.Resources.GlobalResources", typeof(GlobalResources).Assembly);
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
        public static string ACC_PRT_PRC_ACC_VERSION_TRIGGER {
            get {
                return ResourceManager.GetString("ACC_PRT_PRC_ACC_VERSION_TRIGGER", resourceCulture);
            }
        }
        
        public static string ACC_PRT_PRC_PARAM_COID {
            get {
                return ResourceManager.GetString("ACC_PRT_PRC_PARAM_COID", resourceCulture);
            }
        }
        
        public static string ACC_PRT_PRC_PARAM_DEBUG {
            get {
                return ResourceManager.GetString("ACC_PRT_PRC_PARAM_DEBUG", resourceCulture);
            }
        }
        
        public static string ACC_PRT_PRC_PARAM_EXPORT {
            get {
                return ResourceManager.GetString("ACC_PRT_PRC_PARAM_EXPORT", resourceCulture);
            }
        }
        
        public static string ACC_PRT_PRC_PARAM_PASS {
            get {
                return ResourceManager.GetString("ACC_PRT_PRC_PARAM_PASS", resourceCulture);
            }
        }
        
        public static string ACC_PRT_PRC_PARAM_PRINT {
            get {
                return ResourceManager.GetString("ACC_PRT_PRC_PARAM_PRINT", resourceCulture);
            }
        }
        
        public static string ACC_PRT_PRC_PARAM_PRINTER {
            get {
                return ResourceManager.GetString("ACC_PRT_PRC_PARAM_PRINTER", resourceCulture);
            }
        }
        
        public static string ACC_PRT_PRC_PARAM_RPT {
            get {
                return ResourceManager.GetString("ACC_PRT_PRC_PARAM_RPT", resourceCulture);
            }
        }
        
        public static string ACC_PRT_PRC_PARAM_USER {
            get {
                return ResourceManager.GetString("ACC_PRT_PRC_PARAM_USER", resourceCulture);
            }
        }
        
        public static string ACC_PRT_PRC_PARAM_VERSION {
            get {
                return ResourceManager.GetString("ACC_PRT_PRC_PARAM_VERSION", resourceCulture);
            }
        }
        
        public static string ACC_PRT_PRC_TOK_KEY_VAL_SEPARATOR {
            get {
                return ResourceManager.GetString("ACC_PRT_PRC_TOK_KEY_VAL_SEPARATOR", resourceCulture);
            }
        }
        
        public static string ACC_PRT_PRC_TOK_SEPARATOR {
            get {
                return ResourceManager.GetString("ACC_PRT_PRC_TOK_SEPARATOR", resourceCulture);
            }
        }
        
        public static string ACCCPAC_VIEW_AP_COMMENT {
            get {
                return ResourceManager.GetString("ACCCPAC_VIEW_AP_COMMENT", resourceCulture);
            }
        }
        
        public static string ACCCPAC_VIEW_AP_CTRL_PAY {
            get {
                return ResourceManager.GetString("ACCCPAC_VIEW_AP_CTRL_PAY", resourceCulture);
            }
        }
        
        public static string ACCCPAC_VIEW_AP_INV_POST {
            get {
                return ResourceManager.GetString("ACCCPAC_VIEW_AP_INV_POST", resourceCulture);
            }
        }
        
        public static string ACCCPAC_VIEW_AR_COMMENT {
            get {
                return ResourceManager.GetString("ACCCPAC_VIEW_AR_COMMENT", resourceCulture);
            }
        }
        
        public static string ACCPAC_AR_RCP_BATCH_BY_BANK {
            get {
                return ResourceManager.GetString("ACCPAC_AR_RCP_BATCH_BY_BANK", resourceCulture);
            }
        }
        
        public static string ACCPAC_AR_RCP_BATCH_BY_DESC {
            get {
                return ResourceManager.GetString("ACCPAC_AR_RCP_BATCH_BY_DESC", resourceCulture);
            }
        }
        
        public static string ACCPAC_AR_RCP_BATCH_PER_DAY_BY_BANK {
            get {
                return ResourceManager.GetString("ACCPAC_AR_RCP_BATCH_PER_DAY_BY_BANK", resourceCulture);
            }
        }
        
        public static string ACCPAC_AR_RCP_BATCH_PER_DAY_BY_DESC {
            get {
                return ResourceManager.GetString("ACCPAC_AR_RCP_BATCH_PER_DAY_BY_DESC", resourceCulture);
            }
        }
        
        public static string ACCPAC_COMP_COORD_APP_ID {
            get {
                return ResourceManager.GetString("ACCPAC_COMP_COORD_APP_ID", resourceCulture);
            }
        }
        
        public static string ACCPAC_COMP_COORD_VERSION {
            get {
                return ResourceManager.GetString("ACCPAC_COMP_COORD_VERSION", resourceCulture);
            }
        }
        
        public static string ACCPAC_COMP_COORD_VIEW_ID {
            get {
                return ResourceManager.GetString("ACCPAC_COMP_COORD_VIEW_ID", resourceCulture);
            }
        }
        
        public static string ACCPAC_DEFAULT_BATCH_DESC {
            get {
                return ResourceManager.GetString("ACCPAC_DEFAULT_BATCH_DESC", resourceCulture);
            }
        }
        
        public static string ACCPAC_DELETE_BATCH_PFX_DESC {
            get {
                return ResourceManager.GetString("ACCPAC_DELETE_BATCH_PFX_DESC", resourceCulture);
            }
        }
        
        public static string ACCPAC_DYN_COMPANY_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_DYN_COMPANY_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_AP_ADJ_BATCH_TYPE {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_AP_ADJ_BATCH_TYPE", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_AR_ADJ_BATCH_TYPE {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_AR_ADJ_BATCH_TYPE", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_AR_RECEIPT_BATCH_TYPE {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_AR_RECEIPT_BATCH_TYPE", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_DELETE_BATCH {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_DELETE_BATCH", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_DTL_COMMENT {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_DTL_COMMENT", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_DTL_INSTR {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_DTL_INSTR", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_DTL_MATCH_BY_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_DTL_MATCH_BY_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_IC_STK_CNT_OVERWRT_EXIST_WKSHT_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_IC_STK_CNT_OVERWRT_EXIST_WKSHT_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_IC_STK_CNT_SER_LOT_ITEMS_USE_ADJUSTMENTS_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_IC_STK_CNT_SER_LOT_ITEMS_USE_ADJUSTMENTS_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_INSERT_AT_END {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_INSERT_AT_END", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_OE_AR_APPEND_TO_BATCH_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_OE_AR_APPEND_TO_BATCH_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_OE_AR_CREATE_PP {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_OE_AR_CREATE_PP", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_OE_AR_CREATE_PP_INVALID_BANK_CUR_MSG {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_OE_AR_CREATE_PP_INVALID_BANK_CUR_MSG", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_OE_AR_PREPAYMENT_BATCH_DESC {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_OE_AR_PREPAYMENT_BATCH_DESC", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_PAYMENT_BATCH_TYPE {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_PAYMENT_BATCH_TYPE", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_PO_CRD_DTL_MATCHING_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_PO_CRD_DTL_MATCHING_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_PO_DTL_MATCH_BY_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_PO_DTL_MATCH_BY_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_FLD_POST_BATCH {
            get {
                return ResourceManager.GetString("ACCPAC_FLD_POST_BATCH", resourceCulture);
            }
        }
        
        public static string ACCPAC_INVALID_ENTRY_TRAN_ID_MSG {
            get {
                return ResourceManager.GetString("ACCPAC_INVALID_ENTRY_TRAN_ID_MSG", resourceCulture);
            }
        }
        
        public static string ACCPAC_MSG_OE_AR_PREPAYMENT_BATCH_DEF_DESC {
            get {
                return ResourceManager.GetString("ACCPAC_MSG_OE_AR_PREPAYMENT_BATCH_DEF_DESC", resourceCulture);
            }
        }
        
        public static string ACCPAC_OPTFLD_FLD_AUTO_INSERT {
            get {
                return ResourceManager.GetString("ACCPAC_OPTFLD_FLD_AUTO_INSERT", resourceCulture);
            }
        }
        
        public static string ACCPAC_OPTFLD_FLD_OPTFLD_ID {
            get {
                return ResourceManager.GetString("ACCPAC_OPTFLD_FLD_OPTFLD_ID", resourceCulture);
            }
        }
        
        public static string ACCPAC_OPTFLD_FLD_SET_ID {
            get {
                return ResourceManager.GetString("ACCPAC_OPTFLD_FLD_SET_ID", resourceCulture);
            }
        }
        
        public static string ACCPAC_OPTFLD_FLD_TYPE_ID {
            get {
                return ResourceManager.GetString("ACCPAC_OPTFLD_FLD_TYPE_ID", resourceCulture);
            }
        }
        
        public static string ACCPAC_OPTFLD_FLD_VALUE_ID {
            get {
                return ResourceManager.GetString("ACCPAC_OPTFLD_FLD_VALUE_ID", resourceCulture);
            }
        }
        
        public static string ACCPAC_OPTFLD_SETUP_FLD_LOCN_ID {
            get {
                return ResourceManager.GetString("ACCPAC_OPTFLD_SETUP_FLD_LOCN_ID", resourceCulture);
            }
        }
        
        public static string ACCPAC_TRACE_FILE_NAME {
            get {
                return ResourceManager.GetString("ACCPAC_TRACE_FILE_NAME", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AM_ACQUIS_BTCH {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AM_ACQUIS_BTCH", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AM_ACQUIS_DETAIL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AM_ACQUIS_DETAIL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AM_ACQUIS_DETAIL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AM_ACQUIS_DETAIL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AM_ACQUIS_ENTRY {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AM_ACQUIS_ENTRY", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AM_ACQUIS_OPT_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AM_ACQUIS_OPT_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AM_ACQUIS_SUB_DETAIL1 {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AM_ACQUIS_SUB_DETAIL1", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AM_ACQUIS_TEMPLATE {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AM_ACQUIS_TEMPLATE", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AM_ACQUIS_UNIT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AM_ACQUIS_UNIT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AM_OPT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AM_OPT_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AM_SETUP {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AM_SETUP", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_ADV_CRD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_ADV_CRD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_INV_BTCH {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_INV_BTCH", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_INV_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_INV_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_INV_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_INV_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_INV_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_INV_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_INV_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_INV_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_INV_PAY {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_INV_PAY", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_OPT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_OPT_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_PAY_ADJ {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_PAY_ADJ", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_PAY_BTCH {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_PAY_BTCH", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_PAY_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_PAY_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_PAY_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_PAY_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_PAY_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_PAY_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_PAY_MISC_PAY {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_PAY_MISC_PAY", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_PAY_POST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_PAY_POST", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_POOP {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_POOP", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_REC_CHG_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_REC_CHG_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_REC_CHG_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_REC_CHG_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_REC_CHG_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_REC_CHG_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_REC_CHG_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_REC_CHG_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_REMIT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_REMIT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_REMIT_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_REMIT_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_VENDOR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_VENDOR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AP_VENDOR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AP_VENDOR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_API_COULD_NOT_POST_MSG {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_API_COULD_NOT_POST_MSG", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_API_ERR_MSG {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_API_ERR_MSG", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_API_ERR_SRC_MSG {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_API_ERR_SRC_MSG", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_ACCT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_ACCT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_ADV_CRD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_ADV_CRD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_CUST_SHIP {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_CUST_SHIP", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_CUST_SHIP_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_CUST_SHIP_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_CUSTOMERS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_CUSTOMERS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_CUSTOMERS_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_CUSTOMERS_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_INV_BATCH {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_INV_BATCH", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_INV_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_INV_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_INV_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_INV_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_INV_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_INV_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_INV_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_INV_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_INV_PAY {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_INV_PAY", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_INV_POST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_INV_POST", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_ITEM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_ITEM", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_ITEM_PRICE {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_ITEM_PRICE", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_ITEM_TAX {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_ITEM_TAX", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_NAT_ACCT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_NAT_ACCT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_NAT_ACCT_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_NAT_ACCT_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_OPT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_OPT_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_OPT_RCPT_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_OPT_RCPT_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_POOP {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_POOP", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_PRINT_FLAG {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_PRINT_FLAG", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_RCP_ADJ {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_RCP_ADJ", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_RCP_BATCH {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_RCP_BATCH", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_RCP_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_RCP_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_RCP_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_RCP_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_RCP_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_RCP_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_RCP_MISC_PAY {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_RCP_MISC_PAY", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_RCP_POST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_RCP_POST", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_REC_CHG_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_REC_CHG_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_REC_CHG_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_REC_CHG_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_REC_CHG_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_REC_CHG_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_REC_CHG_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_REC_CHG_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_RFD_BATCH {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_RFD_BATCH", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_RFD_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_RFD_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_RFD_DTL_JOB {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_RFD_DTL_JOB", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_RFD_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_RFD_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_RFD_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_RFD_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_STATEMENT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_STATEMENT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AR_TERM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AR_TERM", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_BOM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_BOM", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_BOM_BTCH_MO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_BOM_BTCH_MO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_BOM_COMP {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_BOM_COMP", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_BOM_COPRD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_BOM_COPRD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_BOM_INST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_BOM_INST", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_BOM_OPS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_BOM_OPS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_BOM_RSRC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_BOM_RSRC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_BOM_SUB {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_BOM_SUB", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_BOM_TOOL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_BOM_TOOL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_OP {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_OP", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_OP_DET {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_OP_DET", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_ORD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_ORD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_ORD_COPRD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_ORD_COPRD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_ORD_INST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_ORD_INST", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_ORD_MAT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_ORD_MAT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_ORD_OP {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_ORD_OP", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_ORD_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_ORD_OPT", resourceCulture);
            }
        }
    }
}
