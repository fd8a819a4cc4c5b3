namespace Pelrobex.Resources {
    public partial class GlobalResources {
        
        public static string ACCPAC_VIEW_AS_MF_ORD_PO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_ORD_PO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_ORD_POST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_ORD_POST", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_ORD_RSRC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_ORD_RSRC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_ORD_SO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_ORD_SO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_ORD_SUB {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_ORD_SUB", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_ORD_TOOL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_ORD_TOOL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_PA {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_PA", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_WC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_WC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_WC_RSRC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_WC_RSRC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_MF_WC_TOOL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_MF_WC_TOOL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_SHOP_CTL_ENTRY {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_SHOP_CTL_ENTRY", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_SHOP_CTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_SHOP_CTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_SHOP_OPERATOR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_SHOP_OPERATOR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_SHOP_STATION {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_SHOP_STATION", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_AS_SHOP_WORK_CTR_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_AS_SHOP_WORK_CTR_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_BK_BANK {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_BK_BANK", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_BK_BANK_CURRENCIES {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_BK_BANK_CURRENCIES", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_BK_ENTRY {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_BK_ENTRY", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_BK_ENTRY_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_BK_ENTRY_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_BK_ENTRY_POST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_BK_ENTRY_POST", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_BK_REVERSE {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_BK_REVERSE", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CB_BTCH {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CB_BTCH", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CB_DETAIL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CB_DETAIL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CB_DETAIL_ALLOC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CB_DETAIL_ALLOC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CB_DETAIL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CB_DETAIL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CB_DETAIL3 {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CB_DETAIL3", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CB_DETAIL5 {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CB_DETAIL5", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CB_DETAIL6 {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CB_DETAIL6", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CB_HEADER {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CB_HEADER", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CB_HEADER_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CB_HEADER_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CB_MISC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CB_MISC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CB_OPT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CB_OPT_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CB_POST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CB_POST", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_EMPLOYEE {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_EMPLOYEE", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_EMPLOYEE_BANK {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_EMPLOYEE_BANK", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_EMPLOYEE_EARN {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_EMPLOYEE_EARN", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_EMPLOYEE_EARN_BILL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_EMPLOYEE_EARN_BILL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_EMPLOYEE_EARN_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_EMPLOYEE_EARN_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_EMPLOYEE_EMP_TAX {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_EMPLOYEE_EMP_TAX", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_EMPLOYEE_NOTES {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_EMPLOYEE_NOTES", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_EMPLOYEE_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_EMPLOYEE_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_EMPLOYEE_TAX {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_EMPLOYEE_TAX", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_EMPLOYEE_TAX_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_EMPLOYEE_TAX_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_OPT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_OPT_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_TIMECARD_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_TIMECARD_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_TIMECARD_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_TIMECARD_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_TIMECARD_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_TIMECARD_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_TIMECARD_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_TIMECARD_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_TIMECARD_JOB_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_TIMECARD_JOB_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CP_TIMECARD_JOB_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CP_TIMECARD_JOB_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CS_COMPANY {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CS_COMPANY", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CS_OPT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CS_OPT_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CS_OPT_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CS_OPT_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CS_QUERY {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CS_QUERY", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CS_RATES_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CS_RATES_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CS_RATES_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CS_RATES_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CW_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CW_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CW_OPT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CW_OPT_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CW_RCP_ATTACH {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CW_RCP_ATTACH", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CW_RCP_ATTACH_DET {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CW_RCP_ATTACH_DET", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CW_RCP_BTCH {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CW_RCP_BTCH", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CW_RCP_DET {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CW_RCP_DET", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CW_RCP_DET_JOB {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CW_RCP_DET_JOB", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CW_RCP_DOC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CW_RCP_DOC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CW_RCP_DOC_PRC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CW_RCP_DOC_PRC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CW_RCP_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CW_RCP_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CW_RCP_MISC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CW_RCP_MISC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CW_RCP_MISC_CHG {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CW_RCP_MISC_CHG", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CW_RCP_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CW_RCP_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_CW_RCP_PND_INV {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_CW_RCP_PND_INV", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_EB_DOC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_EB_DOC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_EB_NOTE {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_EB_NOTE", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_EB_NOTE_TYPE {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_EB_NOTE_TYPE", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_GL_ACCOUNT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_GL_ACCOUNT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_GL_ACCOUNT_ALLOC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_GL_ACCOUNT_ALLOC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_GL_ACCOUNT_CURR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_GL_ACCOUNT_CURR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_GL_ACCOUNT_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_GL_ACCOUNT_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_GL_ACCOUNT_ROLLUP {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_GL_ACCOUNT_ROLLUP", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_GL_ACCOUNT_ROLLUP_PVW {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_GL_ACCOUNT_ROLLUP_PVW", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_GL_ACCOUNT_SUB {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_GL_ACCOUNT_SUB", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_GL_ACCOUNT_TRAN_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_GL_ACCOUNT_TRAN_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_GL_ACCT_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_GL_ACCT_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_GL_BATCH {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_GL_BATCH", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_GL_BATCH_POST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_GL_BATCH_POST", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_GL_DETAIL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_GL_DETAIL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_GL_DETAIL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_GL_DETAIL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_GL_ENTRY {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_GL_ENTRY", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_GL_FISC_SET {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_GL_FISC_SET", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_GL_OPT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_GL_OPT_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_ADJ_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_ADJ_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_ADJ_DTL_LOT_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_ADJ_DTL_LOT_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_ADJ_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_ADJ_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_ADJ_DTL_SER_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_ADJ_DTL_SER_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_ADJ_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_ADJ_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_ADJ_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_ADJ_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_ASS_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_ASS_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_ASS_LOT_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_ASS_LOT_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_ASS_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_ASS_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_ASS_SER_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_ASS_SER_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_BOM_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_BOM_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_BOM_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_BOM_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_BOM_NOT_INSERT_MSG {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_BOM_NOT_INSERT_MSG", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_CTRCT_PRC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_CTRCT_PRC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_DAYEND {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_DAYEND", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_INT_USG_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_INT_USG_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_INT_USG_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_INT_USG_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_INT_USG_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_INT_USG_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_INT_USG_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_INT_USG_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_INT_USG_LOT_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_INT_USG_LOT_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_INT_USG_SER_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_INT_USG_SER_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_ITEM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_ITEM", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_ITEM_CUST_NUM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_ITEM_CUST_NUM", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_ITEM_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_ITEM_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_ITEM_TAX {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_ITEM_TAX", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_ITEM_UOM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_ITEM_UOM", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_ITEM_VEN_NUM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_ITEM_VEN_NUM", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_KIT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_KIT_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_KIT_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_KIT_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_KIT_NOT_INSERT_MSG {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_KIT_NOT_INSERT_MSG", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_LOC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_LOC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_LOC_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_LOC_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_LOT_NUMBERS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_LOT_NUMBERS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_MAN_NUM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_MAN_NUM", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_OPT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_OPT_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_PGMID {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_PGMID", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_PRC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_PRC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_PRC_CHK {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_PRC_CHK", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_PRC_DET {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_PRC_DET", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_PRC_LST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_PRC_LST", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_PRC_TAX {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_PRC_TAX", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_RCP_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_RCP_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_RCP_DTL_LOT_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_RCP_DTL_LOT_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_RCP_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_RCP_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_RCP_DTL_SER_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_RCP_DTL_SER_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_RCP_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_RCP_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_RCP_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_RCP_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_SERLOT_RECON_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_SERLOT_RECON_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_SERLOT_RECON_LOT_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_SERLOT_RECON_LOT_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_SERLOT_RECON_SER_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_SERLOT_RECON_SER_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_SHI_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_SHI_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_SHI_DTL_LOT_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_SHI_DTL_LOT_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_SHI_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_SHI_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_SHI_DTL_SER_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_SHI_DTL_SER_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_SHI_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_SHI_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_SHI_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_SHI_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_STK_CNT_WKSHEET {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_STK_CNT_WKSHEET", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_STK_CNT_WKSHEET_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_STK_CNT_WKSHEET_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_STK_CNT_WKSHEET_GEN {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_STK_CNT_WKSHEET_GEN", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_STK_CNT_WKSHEET_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_STK_CNT_WKSHEET_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_STK_CNT_WKSHEET_HDR_LOT_NO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_STK_CNT_WKSHEET_HDR_LOT_NO", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_IC_STK_CNT_WKSHEET_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_IC_STK_CNT_WKSHEET_HDR_OPT", resourceCulture);
            }
        }
    }
}
