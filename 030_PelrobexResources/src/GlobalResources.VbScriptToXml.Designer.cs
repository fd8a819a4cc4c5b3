namespace Pelrobex.Resources {
    public partial class GlobalResources {
        
        public static string VBSCRIPT_EVAL_CTL_SAVE_DIALOG_SCRIPT {
            get {
                return ResourceManager.GetString("VBSCRIPT_EVAL_CTL_SAVE_DIALOG_SCRIPT", resourceCulture);
            }
        }
        
        public static string VBSCRIPT_EVAL_CTL_SAVE_DIALOG_SCRIPT_TEXT {
            get {
                return ResourceManager.GetString("VBSCRIPT_EVAL_CTL_SAVE_DIALOG_SCRIPT_TEXT", resourceCulture);
            }
        }
        
        public static string VBSCRIPT_EVAL_CTL_SAVE_DIALOG_SCRIPT_TITLE {
            get {
                return ResourceManager.GetString("VBSCRIPT_EVAL_CTL_SAVE_DIALOG_SCRIPT_TITLE", resourceCulture);
            }
        }
        
        public static string VBSCRIPT_EVAL_CTL_SAVE_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("VBSCRIPT_EVAL_CTL_SAVE_DIALOG_TITLE", resourceCulture);
            }
        }
        
        public static string VBWRAP_ERR_UNCLOSED_FIELD_MSG {
            get {
                return ResourceManager.GetString("VBWRAP_ERR_UNCLOSED_FIELD_MSG", resourceCulture);
            }
        }
        
        public static string VBWRAP_FUN_WRAP_END {
            get {
                return ResourceManager.GetString("VBWRAP_FUN_WRAP_END", resourceCulture);
            }
        }
        
        public static string VBWRAP_FUN_WRAP_OPEN {
            get {
                return ResourceManager.GetString("VBWRAP_FUN_WRAP_OPEN", resourceCulture);
            }
        }
        
        public static string VBWRAP_FUNCTION_H_XML {
            get {
                return ResourceManager.GetString("VBWRAP_FUNCTION_H_XML", resourceCulture);
            }
        }
        
        public static string VBWRAP_FUNCTION_OBJ_NAME {
            get {
                return ResourceManager.GetString("VBWRAP_FUNCTION_OBJ_NAME", resourceCulture);
            }
        }
        
        public static string VBWRAP_IIF_FUNCTION {
            get {
                return ResourceManager.GetString("VBWRAP_IIF_FUNCTION", resourceCulture);
            }
        }
        
        public static string VBWRAP_OP_ADD {
            get {
                return ResourceManager.GetString("VBWRAP_OP_ADD", resourceCulture);
            }
        }
        
        public static string VBWRAP_OP_AMP {
            get {
                return ResourceManager.GetString("VBWRAP_OP_AMP", resourceCulture);
            }
        }
        
        public static string VBWRAP_OP_ARG_SEPARATOR {
            get {
                return ResourceManager.GetString("VBWRAP_OP_ARG_SEPARATOR", resourceCulture);
            }
        }
        
        public static string VBWRAP_OP_CLOSE_BRACKET {
            get {
                return ResourceManager.GetString("VBWRAP_OP_CLOSE_BRACKET", resourceCulture);
            }
        }
        
        public static string VBWRAP_OP_DIV {
            get {
                return ResourceManager.GetString("VBWRAP_OP_DIV", resourceCulture);
            }
        }
        
        public static string VBWRAP_OP_EQ {
            get {
                return ResourceManager.GetString("VBWRAP_OP_EQ", resourceCulture);
            }
        }
        
        public static string VBWRAP_OP_GT {
            get {
                return ResourceManager.GetString("VBWRAP_OP_GT", resourceCulture);
            }
        }
        
        public static string VBWRAP_OP_LT {
            get {
                return ResourceManager.GetString("VBWRAP_OP_LT", resourceCulture);
            }
        }
        
        public static string VBWRAP_OP_MULT {
            get {
                return ResourceManager.GetString("VBWRAP_OP_MULT", resourceCulture);
            }
        }
        
        public static string VBWRAP_OP_NEXT_STATEMENT {
            get {
                return ResourceManager.GetString("VBWRAP_OP_NEXT_STATEMENT", resourceCulture);
            }
        }
        
        public static string VBWRAP_OP_OPEN_BRACKET {
            get {
                return ResourceManager.GetString("VBWRAP_OP_OPEN_BRACKET", resourceCulture);
            }
        }
        
        public static string VBWRAP_OP_QUOTE {
            get {
                return ResourceManager.GetString("VBWRAP_OP_QUOTE", resourceCulture);
            }
        }
        
        public static string VBWRAP_OP_SUB {
            get {
                return ResourceManager.GetString("VBWRAP_OP_SUB", resourceCulture);
            }
        }
        
        public static string VBWRAP_SCRIPT_LANGUAGE {
            get {
                return ResourceManager.GetString("VBWRAP_SCRIPT_LANGUAGE", resourceCulture);
            }
        }
        
        public static string VBWRAP_VERB_LOG_MSG_POST_EVL {
            get {
                return ResourceManager.GetString("VBWRAP_VERB_LOG_MSG_POST_EVL", resourceCulture);
            }
        }
        
        public static string VBWRAP_VERB_LOG_MSG_POST_RES {
            get {
                return ResourceManager.GetString("VBWRAP_VERB_LOG_MSG_POST_RES", resourceCulture);
            }
        }
        
        public static string VBWRAP_VERB_LOG_MSG_PRE_RES {
            get {
                return ResourceManager.GetString("VBWRAP_VERB_LOG_MSG_PRE_RES", resourceCulture);
            }
        }
        
        public static string VBWRAP_XML_FUNCTION_NODE {
            get {
                return ResourceManager.GetString("VBWRAP_XML_FUNCTION_NODE", resourceCulture);
            }
        }
        
        public static string VBWRAP_XML_FUNCTION_OUTER_NODE {
            get {
                return ResourceManager.GetString("VBWRAP_XML_FUNCTION_OUTER_NODE", resourceCulture);
            }
        }
        
        public static string WEBSERVICE_BEHAVIOUR {
            get {
                return ResourceManager.GetString("WEBSERVICE_BEHAVIOUR", resourceCulture);
            }
        }
        
        public static string WORKFLOW_CAPTURE_OPT {
            get {
                return ResourceManager.GetString("WORKFLOW_CAPTURE_OPT", resourceCulture);
            }
        }
        
        public static string WORKFLOW_ENABLED_OPT {
            get {
                return ResourceManager.GetString("WORKFLOW_ENABLED_OPT", resourceCulture);
            }
        }
        
        public static string WORKFLOW_FILTER_OPT {
            get {
                return ResourceManager.GetString("WORKFLOW_FILTER_OPT", resourceCulture);
            }
        }
        
        public static string WORKFLOW_INSTANCE_ID_OPT {
            get {
                return ResourceManager.GetString("WORKFLOW_INSTANCE_ID_OPT", resourceCulture);
            }
        }
        
        public static string WorkflowCaptureType_Exception {
            get {
                return ResourceManager.GetString("WorkflowCaptureType_Exception", resourceCulture);
            }
        }
        
        public static string WorkflowCaptureType_PostTransform {
            get {
                return ResourceManager.GetString("WorkflowCaptureType_PostTransform", resourceCulture);
            }
        }
        
        public static string WorkflowCaptureType_PreTransform {
            get {
                return ResourceManager.GetString("WorkflowCaptureType_PreTransform", resourceCulture);
            }
        }
        
        public static string WorkflowDocumentStatus_Approved {
            get {
                return ResourceManager.GetString("WorkflowDocumentStatus_Approved", resourceCulture);
            }
        }
        
        public static string WorkflowDocumentStatus_AwaitingReview {
            get {
                return ResourceManager.GetString("WorkflowDocumentStatus_AwaitingReview", resourceCulture);
            }
        }
        
        public static string WorkflowDocumentStatus_Closed {
            get {
                return ResourceManager.GetString("WorkflowDocumentStatus_Closed", resourceCulture);
            }
        }
        
        public static string WorkflowDocumentStatus_Deleted {
            get {
                return ResourceManager.GetString("WorkflowDocumentStatus_Deleted", resourceCulture);
            }
        }
        
        public static string WorkflowDocumentStatus_Open {
            get {
                return ResourceManager.GetString("WorkflowDocumentStatus_Open", resourceCulture);
            }
        }
        
        public static string WorkflowDocumentStatus_Outstanding {
            get {
                return ResourceManager.GetString("WorkflowDocumentStatus_Outstanding", resourceCulture);
            }
        }
        
        public static string WorkflowDocumentStatus_Pending {
            get {
                return ResourceManager.GetString("WorkflowDocumentStatus_Pending", resourceCulture);
            }
        }
        
        public static string WorkflowDocumentStatus_Rejected {
            get {
                return ResourceManager.GetString("WorkflowDocumentStatus_Rejected", resourceCulture);
            }
        }
        
        public static string WorkflowDocumentStatus_Saved {
            get {
                return ResourceManager.GetString("WorkflowDocumentStatus_Saved", resourceCulture);
            }
        }
        
        public static string WorkflowInstancePost_Immediate {
            get {
                return ResourceManager.GetString("WorkflowInstancePost_Immediate", resourceCulture);
            }
        }
        
        public static string WorkflowInstancePost_InlinePost {
            get {
                return ResourceManager.GetString("WorkflowInstancePost_InlinePost", resourceCulture);
            }
        }
        
        public static string WorkflowInstancePost_Schedule {
            get {
                return ResourceManager.GetString("WorkflowInstancePost_Schedule", resourceCulture);
            }
        }
        
        public static string WorkflowPermission_Admin {
            get {
                return ResourceManager.GetString("WorkflowPermission_Admin", resourceCulture);
            }
        }
        
        public static string WorkflowPermission_Approve {
            get {
                return ResourceManager.GetString("WorkflowPermission_Approve", resourceCulture);
            }
        }
        
        public static string WorkflowPermission_Enter {
            get {
                return ResourceManager.GetString("WorkflowPermission_Enter", resourceCulture);
            }
        }
        
        public static string WorkflowPermission_Inquiry {
            get {
                return ResourceManager.GetString("WorkflowPermission_Inquiry", resourceCulture);
            }
        }
        
        public static string WriterQuoteString_NoQuotes {
            get {
                return ResourceManager.GetString("WriterQuoteString_NoQuotes", resourceCulture);
            }
        }
        
        public static string WriterQuoteString_QuoteAndEscape {
            get {
                return ResourceManager.GetString("WriterQuoteString_QuoteAndEscape", resourceCulture);
            }
        }
        
        public static string WriterQuoteString_QuoteDoNotEscape {
            get {
                return ResourceManager.GetString("WriterQuoteString_QuoteDoNotEscape", resourceCulture);
            }
        }
        
        public static string WriterRewriteType_Binary {
            get {
                return ResourceManager.GetString("WriterRewriteType_Binary", resourceCulture);
            }
        }
        
        public static string WriterRewriteType_KeyedText {
            get {
                return ResourceManager.GetString("WriterRewriteType_KeyedText", resourceCulture);
            }
        }
        
        public static string WriterRewriteType_None {
            get {
                return ResourceManager.GetString("WriterRewriteType_None", resourceCulture);
            }
        }
        
        public static string WriterRewriteType_SequentialText {
            get {
                return ResourceManager.GetString("WriterRewriteType_SequentialText", resourceCulture);
            }
        }
        
        public static string XLWriteHeadersType_eAtStartOfFile {
            get {
                return ResourceManager.GetString("XLWriteHeadersType_eAtStartOfFile", resourceCulture);
            }
        }
        
        public static string XLWriteHeadersType_eAtStartOfGroup {
            get {
                return ResourceManager.GetString("XLWriteHeadersType_eAtStartOfGroup", resourceCulture);
            }
        }
        
        public static string XLWriteHeadersType_eNoHeaders {
            get {
                return ResourceManager.GetString("XLWriteHeadersType_eNoHeaders", resourceCulture);
            }
        }
        
        public static string XML_ATTR_ACCPAC_COMP_COORD_DYN_COMP_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_ACCPAC_COMP_COORD_DYN_COMP_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_ACCPAC_COMP_COORD_SYSID_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_ACCPAC_COMP_COORD_SYSID_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_ACCPAC_COMP_COORD_TRAN_TYPE_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_ACCPAC_COMP_COORD_TRAN_TYPE_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_ACCPAC_COMP_COORD_UPDATE_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_ACCPAC_COMP_COORD_UPDATE_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_CONCURRENT_INSTANCES {
            get {
                return ResourceManager.GetString("XML_ATTR_CONCURRENT_INSTANCES", resourceCulture);
            }
        }
        
        public static string XML_ATTR_CREATE_FILE_NAME {
            get {
                return ResourceManager.GetString("XML_ATTR_CREATE_FILE_NAME", resourceCulture);
            }
        }
        
        public static string XML_ATTR_CSV_ALLOWED_UNTERMINATED_QUOTES {
            get {
                return ResourceManager.GetString("XML_ATTR_CSV_ALLOWED_UNTERMINATED_QUOTES", resourceCulture);
            }
        }
        
        public static string XML_ATTR_CSV_READ_DELIMITER {
            get {
                return ResourceManager.GetString("XML_ATTR_CSV_READ_DELIMITER", resourceCulture);
            }
        }
        
        public static string XML_ATTR_CSV_READ_HDRLEN {
            get {
                return ResourceManager.GetString("XML_ATTR_CSV_READ_HDRLEN", resourceCulture);
            }
        }
        
        public static string XML_ATTR_CSV_READ_HEIRARCHICAL_DS {
            get {
                return ResourceManager.GetString("XML_ATTR_CSV_READ_HEIRARCHICAL_DS", resourceCulture);
            }
        }
        
        public static string XML_ATTR_CSV_READ_RAGGED {
            get {
                return ResourceManager.GetString("XML_ATTR_CSV_READ_RAGGED", resourceCulture);
            }
        }
        
        public static string XML_ATTR_CSV_READ_RECLEN {
            get {
                return ResourceManager.GetString("XML_ATTR_CSV_READ_RECLEN", resourceCulture);
            }
        }
        
        public static string XML_ATTR_CSV_READ_TRAN_POS {
            get {
                return ResourceManager.GetString("XML_ATTR_CSV_READ_TRAN_POS", resourceCulture);
            }
        }
        
        public static string XML_ATTR_CSV_READ_TRANHDR_IMPID {
            get {
                return ResourceManager.GetString("XML_ATTR_CSV_READ_TRANHDR_IMPID", resourceCulture);
            }
        }
        
        public static string XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS {
            get {
                return ResourceManager.GetString("XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS", resourceCulture);
            }
        }
        
        public static string XML_ATTR_CSV_WRITE_DELIMITER {
            get {
                return ResourceManager.GetString("XML_ATTR_CSV_WRITE_DELIMITER", resourceCulture);
            }
        }
        
        public static string XML_ATTR_CSV_WRITE_LINE_DELIM {
            get {
                return ResourceManager.GetString("XML_ATTR_CSV_WRITE_LINE_DELIM", resourceCulture);
            }
        }
        
        public static string XML_ATTR_CSV_WRITE_OUTPUT_HDR {
            get {
                return ResourceManager.GetString("XML_ATTR_CSV_WRITE_OUTPUT_HDR", resourceCulture);
            }
        }
        
        public static string XML_ATTR_CSV_WRITE_QUOTE_STRS {
            get {
                return ResourceManager.GetString("XML_ATTR_CSV_WRITE_QUOTE_STRS", resourceCulture);
            }
        }
        
        public static string XML_ATTR_CSV_XL_READ_MAPPING_STYLE {
            get {
                return ResourceManager.GetString("XML_ATTR_CSV_XL_READ_MAPPING_STYLE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_DB_READ_CTL_CONNECTSTR {
            get {
                return ResourceManager.GetString("XML_ATTR_DB_READ_CTL_CONNECTSTR", resourceCulture);
            }
        }
        
        public static string XML_ATTR_DB_READ_SELECT_FLDS_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_DB_READ_SELECT_FLDS_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_DB_READ_SQLFROM_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_DB_READ_SQLFROM_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_DB_READ_TIMEOUT_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_DB_READ_TIMEOUT_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_DB_WHERE_CLAUSE {
            get {
                return ResourceManager.GetString("XML_ATTR_DB_WHERE_CLAUSE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_DB_WRITE_OP_TYPE_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_DB_WRITE_OP_TYPE_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_DB_WRITE_SQL_FLD_OP {
            get {
                return ResourceManager.GetString("XML_ATTR_DB_WRITE_SQL_FLD_OP", resourceCulture);
            }
        }
        
        public static string XML_ATTR_DB_WRITE_TABLE {
            get {
                return ResourceManager.GetString("XML_ATTR_DB_WRITE_TABLE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_DIRECTORY_LOC {
            get {
                return ResourceManager.GetString("XML_ATTR_DIRECTORY_LOC", resourceCulture);
            }
        }
        
        public static string XML_ATTR_EMAIL_IO_ATTACH_FILTER {
            get {
                return ResourceManager.GetString("XML_ATTR_EMAIL_IO_ATTACH_FILTER", resourceCulture);
            }
        }
        
        public static string XML_ATTR_EMAIL_IO_DATA_AS_ATTACHMENT {
            get {
                return ResourceManager.GetString("XML_ATTR_EMAIL_IO_DATA_AS_ATTACHMENT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_EMAIL_IO_DELETE_FROM_SERVER {
            get {
                return ResourceManager.GetString("XML_ATTR_EMAIL_IO_DELETE_FROM_SERVER", resourceCulture);
            }
        }
        
        public static string XML_ATTR_EMAIL_IO_FROM_FILTER {
            get {
                return ResourceManager.GetString("XML_ATTR_EMAIL_IO_FROM_FILTER", resourceCulture);
            }
        }
        
        public static string XML_ATTR_EMAIL_IO_HOST {
            get {
                return ResourceManager.GetString("XML_ATTR_EMAIL_IO_HOST", resourceCulture);
            }
        }
        
        public static string XML_ATTR_EMAIL_IO_SUBJECT_FILTER {
            get {
                return ResourceManager.GetString("XML_ATTR_EMAIL_IO_SUBJECT_FILTER", resourceCulture);
            }
        }
        
        public static string XML_ATTR_ENCODING_METHOD {
            get {
                return ResourceManager.GetString("XML_ATTR_ENCODING_METHOD", resourceCulture);
            }
        }
        
        public static string XML_ATTR_EVALUATE_FILE_NAME {
            get {
                return ResourceManager.GetString("XML_ATTR_EVALUATE_FILE_NAME", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FILE_FILTER {
            get {
                return ResourceManager.GetString("XML_ATTR_FILE_FILTER", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FILE_READ_FTRLEN {
            get {
                return ResourceManager.GetString("XML_ATTR_FILE_READ_FTRLEN", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FIX_READ_HIER_REC_TYPE_LENGTH {
            get {
                return ResourceManager.GetString("XML_ATTR_FIX_READ_HIER_REC_TYPE_LENGTH", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FIX_READ_TRAN_LENGTH {
            get {
                return ResourceManager.GetString("XML_ATTR_FIX_READ_TRAN_LENGTH", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FIX_READ_TRAN_POS {
            get {
                return ResourceManager.GetString("XML_ATTR_FIX_READ_TRAN_POS", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FIX_WRITE_FLD_ALLOW_TRUNCATE {
            get {
                return ResourceManager.GetString("XML_ATTR_FIX_WRITE_FLD_ALLOW_TRUNCATE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FIX_WRITE_FLD_LEFT_JUST {
            get {
                return ResourceManager.GetString("XML_ATTR_FIX_WRITE_FLD_LEFT_JUST", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FIX_WRITE_LINE_DELIM_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_FIX_WRITE_LINE_DELIM_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FIX_WRITE_OUTPUT_HDR_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_FIX_WRITE_OUTPUT_HDR_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FIX_WRITE_PAD_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_FIX_WRITE_PAD_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FIX_WRITE_TRAN_LENGTH {
            get {
                return ResourceManager.GetString("XML_ATTR_FIX_WRITE_TRAN_LENGTH", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FIX_WRITE_TRAN_POS {
            get {
                return ResourceManager.GetString("XML_ATTR_FIX_WRITE_TRAN_POS", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FLD_DATA_NAME {
            get {
                return ResourceManager.GetString("XML_ATTR_FLD_DATA_NAME", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FLD_EVAL_VALUE {
            get {
                return ResourceManager.GetString("XML_ATTR_FLD_EVAL_VALUE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FLD_IS_EVAL {
            get {
                return ResourceManager.GetString("XML_ATTR_FLD_IS_EVAL", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FLD_MULTIVALS {
            get {
                return ResourceManager.GetString("XML_ATTR_FLD_MULTIVALS", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FLD_NAME {
            get {
                return ResourceManager.GetString("XML_ATTR_FLD_NAME", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FLD_NODE_NAME {
            get {
                return ResourceManager.GetString("XML_ATTR_FLD_NODE_NAME", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FLD_TYPE {
            get {
                return ResourceManager.GetString("XML_ATTR_FLD_TYPE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_FLD_WRITEONCE {
            get {
                return ResourceManager.GetString("XML_ATTR_FLD_WRITEONCE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_HEIRARCHY_FLD_KEY_ID {
            get {
                return ResourceManager.GetString("XML_ATTR_HEIRARCHY_FLD_KEY_ID", resourceCulture);
            }
        }
        
        public static string XML_ATTR_HEIRARCHY_FLD_ONCHANGE {
            get {
                return ResourceManager.GetString("XML_ATTR_HEIRARCHY_FLD_ONCHANGE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_HTTP_IO_CTL_ACCEPT {
            get {
                return ResourceManager.GetString("XML_ATTR_HTTP_IO_CTL_ACCEPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE {
            get {
                return ResourceManager.GetString("XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_HTTP_IO_CTL_ENCODING {
            get {
                return ResourceManager.GetString("XML_ATTR_HTTP_IO_CTL_ENCODING", resourceCulture);
            }
        }
        
        public static string XML_ATTR_HTTP_IO_CTL_EVALUATE {
            get {
                return ResourceManager.GetString("XML_ATTR_HTTP_IO_CTL_EVALUATE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_HTTP_IO_CTL_INSERT_URL {
            get {
                return ResourceManager.GetString("XML_ATTR_HTTP_IO_CTL_INSERT_URL", resourceCulture);
            }
        }
        
        public static string XML_ATTR_HTTP_IO_CTL_PROXY {
            get {
                return ResourceManager.GetString("XML_ATTR_HTTP_IO_CTL_PROXY", resourceCulture);
            }
        }
        
        public static string XML_ATTR_HTTP_IO_CTL_READ_POST_OP {
            get {
                return ResourceManager.GetString("XML_ATTR_HTTP_IO_CTL_READ_POST_OP", resourceCulture);
            }
        }
        
        public static string XML_ATTR_HTTP_IO_CTL_READ_POST_TEMPLATE {
            get {
                return ResourceManager.GetString("XML_ATTR_HTTP_IO_CTL_READ_POST_TEMPLATE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_HTTP_IO_CTL_UPDATE_FIELD {
            get {
                return ResourceManager.GetString("XML_ATTR_HTTP_IO_CTL_UPDATE_FIELD", resourceCulture);
            }
        }
        
        public static string XML_ATTR_HTTP_IO_CTL_UPDATE_URL {
            get {
                return ResourceManager.GetString("XML_ATTR_HTTP_IO_CTL_UPDATE_URL", resourceCulture);
            }
        }
        
        public static string XML_ATTR_HTTP_IO_CTL_URL {
            get {
                return ResourceManager.GetString("XML_ATTR_HTTP_IO_CTL_URL", resourceCulture);
            }
        }
        
        public static string XML_ATTR_HTTP_IO_CTL_URL_INSERT_OP {
            get {
                return ResourceManager.GetString("XML_ATTR_HTTP_IO_CTL_URL_INSERT_OP", resourceCulture);
            }
        }
        
        public static string XML_ATTR_HTTP_IO_CTL_URL_UPDATE_OP {
            get {
                return ResourceManager.GetString("XML_ATTR_HTTP_IO_CTL_URL_UPDATE_OP", resourceCulture);
            }
        }
        
        public static string XML_ATTR_IMPORT_FLD_NAME {
            get {
                return ResourceManager.GetString("XML_ATTR_IMPORT_FLD_NAME", resourceCulture);
            }
        }
        
        public static string XML_ATTR_LOG_AUD_SUMMARY_HDR_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_LOG_AUD_SUMMARY_HDR_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_LOG_AUD_SUMMARY_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_LOG_AUD_SUMMARY_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_LOG_DEF_FLD_LOGKEY {
            get {
                return ResourceManager.GetString("XML_ATTR_LOG_DEF_FLD_LOGKEY", resourceCulture);
            }
        }
        
        public static string XML_ATTR_LOG_DEF_LOG_END_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_LOG_DEF_LOG_END_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_LOG_DEF_LOG_START_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_LOG_DEF_LOG_START_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_LOG_DEF_REC_ERR_MSG {
            get {
                return ResourceManager.GetString("XML_ATTR_LOG_DEF_REC_ERR_MSG", resourceCulture);
            }
        }
        
        public static string XML_ATTR_LOG_EMAIL_GROUP_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_LOG_EMAIL_GROUP_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_LOG_EMAIL_SUBJECT_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_LOG_EMAIL_SUBJECT_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_LOG_REPORT_GROUP_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_LOG_REPORT_GROUP_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_LOG_RPT_WARN_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_LOG_RPT_WARN_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_MAKE_UNICODE_FILE {
            get {
                return ResourceManager.GetString("XML_ATTR_MAKE_UNICODE_FILE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_OVERWRITE_EXISTING_FILE {
            get {
                return ResourceManager.GetString("XML_ATTR_OVERWRITE_EXISTING_FILE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_OVERWRTITE_SAMEFILE {
            get {
                return ResourceManager.GetString("XML_ATTR_OVERWRTITE_SAMEFILE", resourceCulture);
            }
        }
        
        public static string XML_ATTR_READER_TYPE_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_READER_TYPE_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TFM_AGG_CONDITION {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_AGG_CONDITION", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TFM_AGG_DELETE_DETAILS_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_AGG_DELETE_DETAILS_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TFM_AGG_REC_DESC {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_AGG_REC_DESC", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TFM_COORD_ACTION_TFM_ERR_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_COORD_ACTION_TFM_ERR_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TFM_COORD_ACTION_TFM_FAIL_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_COORD_ACTION_TFM_FAIL_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TFM_COORD_AUDIT_NO_DATA_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_COORD_AUDIT_NO_DATA_OPT", resourceCulture);
            }
        }
        
        public static string XML_ATTR_TFM_COORD_AUDIT_RPT_SEND_OPT {
            get {
                return ResourceManager.GetString("XML_ATTR_TFM_COORD_AUDIT_RPT_SEND_OPT", resourceCulture);
            }
        }
    }
}
