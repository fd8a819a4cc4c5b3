namespace Pelrobex.Resources {
    public partial class GlobalResources {
        
        public static string ACCPAC_VIEW_PO_INV_DIST_PRORATE {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_INV_DIST_PRORATE", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_INV_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_INV_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_INV_DTL_COMMENTS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_INV_DTL_COMMENTS", resourceCulture);
            }
        }

        public static string ACCPAC_VIEW_PO_INV_DTL_LOTS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_INV_DTL_LOTS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_INV_DTL_OPT_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_INV_DTL_OPT_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_INV_DTL_SERIALS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_INV_DTL_SERIALS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_INV_FUNCTIONS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_INV_FUNCTIONS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_INV_OPT_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_INV_OPT_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_INV_PAY_SCHED {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_INV_PAY_SCHED", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_INV_POST_COST_DIST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_INV_POST_COST_DIST", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_INV_RCPS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_INV_RCPS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_OPT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_OPT_DTL", resourceCulture);
            }
        }

        public static string ACCPAC_VIEW_PO_ORD_COMMENTS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_ORD_COMMENTS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_ORD_DETAIL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_ORD_DETAIL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_ORD_DETAIL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_ORD_DETAIL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_ORD_FUNCTIONS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_ORD_FUNCTIONS", resourceCulture);
            }
        }

        public static string ACCPAC_VIEW_PO_ORD_HEADER {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_ORD_HEADER", resourceCulture);
            }
        }

        public static string ACCPAC_VIEW_PO_ORD_HEADER_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_ORD_HEADER_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_ORD_REQUISITIONS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_ORD_REQUISITIONS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_PRINT_FLAG {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_PRINT_FLAG", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RCP {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RCP", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RCP_ADD_COST_OPT_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RCP_ADD_COST_OPT_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RCP_ADD_COSTS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RCP_ADD_COSTS", resourceCulture);
            }
        }

        public static string ACCPAC_VIEW_PO_RCP_COST_DIST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RCP_COST_DIST", resourceCulture);
            }
        }

        public static string ACCPAC_VIEW_PO_RCP_DIST_PRORATE {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RCP_DIST_PRORATE", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RCP_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RCP_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RCP_DTL_COMMENTS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RCP_DTL_COMMENTS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RCP_DTL_LOTS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RCP_DTL_LOTS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RCP_DTL_OPT_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RCP_DTL_OPT_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RCP_DTL_SERIALS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RCP_DTL_SERIALS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RCP_FUNCTIONS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RCP_FUNCTIONS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RCP_OPT_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RCP_OPT_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RCP_PCH_ORDS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RCP_PCH_ORDS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RCP_POST_COST_DIST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RCP_POST_COST_DIST", resourceCulture);
            }
        }

        public static string ACCPAC_VIEW_PO_RCP_VENDOR_OPT_FLD {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RCP_VENDOR_OPT_FLD", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RCP_VENDORS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RCP_VENDORS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RTN_COMMENTS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RTN_COMMENTS", resourceCulture);
            }
        }

        public static string ACCPAC_VIEW_PO_RTN_DETAIL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RTN_DETAIL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RTN_DETAIL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RTN_DETAIL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RTN_DTL_LOTS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RTN_DTL_LOTS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RTN_DTL_SER {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RTN_DTL_SER", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_RTN_FUNCTIONS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RTN_FUNCTIONS", resourceCulture);
            }
        }

        public static string ACCPAC_VIEW_PO_RTN_HEADER {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RTN_HEADER", resourceCulture);
            }
        }

        public static string ACCPAC_VIEW_PO_RTN_HEADER_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_RTN_HEADER_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_VEN_CST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_VEN_CST", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_VEN_CST_BASE {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_VEN_CST_BASE", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_VEN_CST_SALE {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_VEN_CST_SALE", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PO_VEN_CST_TAX {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PO_VEN_CST_TAX", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PP_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PP_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_PP_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_PP_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_RM_BOM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_RM_BOM", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_RM_COM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_RM_COM", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_RM_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_RM_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_RM_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_RM_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_RM_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_RM_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_RM_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_RM_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_RM_KIT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_RM_KIT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_RM_KIT_LOT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_RM_KIT_LOT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_RM_KIT_SER {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_RM_KIT_SER", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_RM_LOT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_RM_LOT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_RM_OPT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_RM_OPT_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_RM_SER {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_RM_SER", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_TX_AUTH {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_TX_AUTH", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_TX_CLS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_TX_CLS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_TX_DETAIL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_TX_DETAIL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_TX_GRP {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_TX_GRP", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_TX_HEADER {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_TX_HEADER", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_EARN {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_EARN", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_EMPLOYEE {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_EMPLOYEE", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_EMPLOYEE_BANK {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_EMPLOYEE_BANK", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_EMPLOYEE_EARN {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_EMPLOYEE_EARN", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_EMPLOYEE_EARN_BILL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_EMPLOYEE_EARN_BILL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_EMPLOYEE_EARN_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_EMPLOYEE_EARN_OPT", resourceCulture);
            }
        }

        public static string ACCPAC_VIEW_UP_EMPLOYEE_EMP_TAX {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_EMPLOYEE_EMP_TAX", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_EMPLOYEE_NOTES {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_EMPLOYEE_NOTES", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_EMPLOYEE_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_EMPLOYEE_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_EMPLOYEE_TAX {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_EMPLOYEE_TAX", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_EMPLOYEE_TAX_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_EMPLOYEE_TAX_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_HIST_COMM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_HIST_COMM", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_HIST_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_HIST_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_HIST_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_HIST_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_HIST_EFT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_HIST_EFT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_HIST_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_HIST_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_HIST_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_HIST_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_HIST_JOB_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_HIST_JOB_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_HIST_JOB_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_HIST_JOB_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_OPT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_OPT_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_TIMECARD_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_TIMECARD_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_TIMECARD_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_TIMECARD_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_TIMECARD_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_TIMECARD_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_TIMECARD_HDR_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_TIMECARD_HDR_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_TIMECARD_JOB_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_TIMECARD_JOB_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_UP_TIMECARD_JOB_DTL_OPT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_UP_TIMECARD_JOB_DTL_OPT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_AGREE {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_AGREE", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_ASSIGN {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_ASSIGN", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_CLS_TYP {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_CLS_TYP", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_CPY_DOC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_CPY_DOC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_CST_CTNT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_CST_CTNT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_CST_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_CST_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_CST_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_CST_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_CTC_PRO {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_CTC_PRO", resourceCulture);
            }
        }

        public static string ACCPAC_VIEW_VM_DOC_BDG_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_DOC_BDG_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_DOC_BDG_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_DOC_BDG_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_DOC_BIL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_DOC_BIL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_DOC_EQU {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_DOC_EQU", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_DOC_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_DOC_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_DOC_ITM {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_DOC_ITM", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_DOC_LOT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_DOC_LOT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_DOC_NOT_DTL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_DOC_NOT_DTL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_DOC_NOT_HDR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_DOC_NOT_HDR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_DOC_PHS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_DOC_PHS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_DOC_SER {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_DOC_SER", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_DOC_SRV {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_DOC_SRV", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_DOC_TRN {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_DOC_TRN", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_DOC_TRN_CLS {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_DOC_TRN_CLS", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_DOC_TSK {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_DOC_TSK", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_EMP {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_EMP", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_EQU_MTR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_EQU_MTR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_EQUIP {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_EQUIP", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_FLT_REG {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_FLT_REG", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_JOB_TYP {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_JOB_TYP", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_MODEL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_MODEL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_RSRC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_RSRC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_RSRC_TIME {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_RSRC_TIME", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_RSRC_TIME_ACT {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_RSRC_TIME_ACT", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_RSRC_TIME_BIL {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_RSRC_TIME_BIL", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_RSRC_TIME_REC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_RSRC_TIME_REC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_SCHED {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_SCHED", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_SIT_CTC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_SIT_CTC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_SITE {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_SITE", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_SUBCTC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_SUBCTC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_SVC {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_SVC", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_VM_SVC_CTR {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_VM_SVC_CTR", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_ZI_AP_POST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_ZI_AP_POST", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_ZI_GL_POST {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_ZI_GL_POST", resourceCulture);
            }
        }
        
        public static string ACCPAC_VIEW_ZI_PGMID {
            get {
                return ResourceManager.GetString("ACCPAC_VIEW_ZI_PGMID", resourceCulture);
            }
        }
        
        public static string Application_Config_Xml {
            get {
                return ResourceManager.GetString("Application_Config_Xml", resourceCulture);
            }
        }
        
        public static string AUD_LOG_ENTRY_INSTANCEID {
            get {
                return ResourceManager.GetString("AUD_LOG_ENTRY_INSTANCEID", resourceCulture);
            }
        }
        
        public static string AUD_LOG_ENTRY_PROC_DATE {
            get {
                return ResourceManager.GetString("AUD_LOG_ENTRY_PROC_DATE", resourceCulture);
            }
        }
        
        public static string AUD_LOG_ENTRY_PROC_ID {
            get {
                return ResourceManager.GetString("AUD_LOG_ENTRY_PROC_ID", resourceCulture);
            }
        }
        
        public static string AUD_LOG_ENTRY_REASON {
            get {
                return ResourceManager.GetString("AUD_LOG_ENTRY_REASON", resourceCulture);
            }
        }
        
        public static string AUD_LOG_ENTRY_RESULT {
            get {
                return ResourceManager.GetString("AUD_LOG_ENTRY_RESULT", resourceCulture);
            }
        }
        
        public static string AUD_LOG_ENTRY_SOURCE {
            get {
                return ResourceManager.GetString("AUD_LOG_ENTRY_SOURCE", resourceCulture);
            }
        }
        
        public static string AUD_LOG_ENTRY_TFM_ID {
            get {
                return ResourceManager.GetString("AUD_LOG_ENTRY_TFM_ID", resourceCulture);
            }
        }
        
        public static string AUD_LOG_ENTRY_TYPE {
            get {
                return ResourceManager.GetString("AUD_LOG_ENTRY_TYPE", resourceCulture);
            }
        }
        
        public static string AUD_LOG_ERRORS_FILE_NAME {
            get {
                return ResourceManager.GetString("AUD_LOG_ERRORS_FILE_NAME", resourceCulture);
            }
        }
        
        public static string AUD_LOG_EVENT_DELETED {
            get {
                return ResourceManager.GetString("AUD_LOG_EVENT_DELETED", resourceCulture);
            }
        }
        
        public static string AUD_LOG_EVENT_ERRORS {
            get {
                return ResourceManager.GetString("AUD_LOG_EVENT_ERRORS", resourceCulture);
            }
        }
        
        public static string AUD_LOG_EVENT_INSERTED {
            get {
                return ResourceManager.GetString("AUD_LOG_EVENT_INSERTED", resourceCulture);
            }
        }
        
        public static string AUD_LOG_EVENT_PROCESSED {
            get {
                return ResourceManager.GetString("AUD_LOG_EVENT_PROCESSED", resourceCulture);
            }
        }
        
        public static string AUD_LOG_EVENT_UPDATED {
            get {
                return ResourceManager.GetString("AUD_LOG_EVENT_UPDATED", resourceCulture);
            }
        }
        
        public static string AUD_LOG_EVENT_WARNING {
            get {
                return ResourceManager.GetString("AUD_LOG_EVENT_WARNING", resourceCulture);
            }
        }
        
        public static string AUD_LOG_TRANSFORM_RESULTS_DEFAULT_SUBJECT {
            get {
                return ResourceManager.GetString("AUD_LOG_TRANSFORM_RESULTS_DEFAULT_SUBJECT", resourceCulture);
            }
        }
        
        public static string AUD_LOG_TRANSFORM_RESULTS_DTL_HDR {
            get {
                return ResourceManager.GetString("AUD_LOG_TRANSFORM_RESULTS_DTL_HDR", resourceCulture);
            }
        }
        
        public static string AUD_LOG_WKFLOW_TRN_ERR_PFX_MSG {
            get {
                return ResourceManager.GetString("AUD_LOG_WKFLOW_TRN_ERR_PFX_MSG", resourceCulture);
            }
        }
    }
}
