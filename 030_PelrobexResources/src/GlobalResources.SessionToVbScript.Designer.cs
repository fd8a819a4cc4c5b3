namespace Pelrobex.Resources {
    public partial class GlobalResources {
        
        public static string SESSION_APP_CONFIG_INTTRACE_OPT {
            get {
                return ResourceManager.GetString("SESSION_APP_CONFIG_INTTRACE_OPT", resourceCulture);
            }
        }
        
        public static string SESSION_APP_CONFIG_JOB_PATH_OPT {
            get {
                return ResourceManager.GetString("SESSION_APP_CONFIG_JOB_PATH_OPT", resourceCulture);
            }
        }
        
        public static string SESSION_APP_CONFIG_LOGTRACE_OPT {
            get {
                return ResourceManager.GetString("SESSION_APP_CONFIG_LOGTRACE_OPT", resourceCulture);
            }
        }
        
        public static string SESSION_APP_CONFIG_PATH {
            get {
                return ResourceManager.GetString("SESSION_APP_CONFIG_PATH", resourceCulture);
            }
        }
        
        public static string SESSION_APP_CONFIG_PXYTRACE_OPT {
            get {
                return ResourceManager.GetString("SESSION_APP_CONFIG_PXYTRACE_OPT", resourceCulture);
            }
        }
        
        public static string SESSION_APP_CONFIG_WRK_PATH_OPT {
            get {
                return ResourceManager.GetString("SESSION_APP_CONFIG_WRK_PATH_OPT", resourceCulture);
            }
        }
        
        public static string SESSION_TABLE_JOBTABLE {
            get {
                return ResourceManager.GetString("SESSION_TABLE_JOBTABLE", resourceCulture);
            }
        }
        
        public static string SESSION_TABLE_JOBTABLE_CONFIG {
            get {
                return ResourceManager.GetString("SESSION_TABLE_JOBTABLE_CONFIG", resourceCulture);
            }
        }
        
        public static string SESSION_TABLE_JOBTABLE_DESC {
            get {
                return ResourceManager.GetString("SESSION_TABLE_JOBTABLE_DESC", resourceCulture);
            }
        }
        
        public static string SESSION_TABLE_JOBTABLE_JOBID {
            get {
                return ResourceManager.GetString("SESSION_TABLE_JOBTABLE_JOBID", resourceCulture);
            }
        }
        
        public static string SESSION_TABLE_JOBTABLE_LASTRUN {
            get {
                return ResourceManager.GetString("SESSION_TABLE_JOBTABLE_LASTRUN", resourceCulture);
            }
        }
        
        public static string SESSION_TABLE_JOBTABLE_MAXINSTANCE {
            get {
                return ResourceManager.GetString("SESSION_TABLE_JOBTABLE_MAXINSTANCE", resourceCulture);
            }
        }
        
        public static string SESSION_TABLE_JOBTABLE_NEXTNO {
            get {
                return ResourceManager.GetString("SESSION_TABLE_JOBTABLE_NEXTNO", resourceCulture);
            }
        }
        
        public static string SESSION_VAR_INTMAN_SESSION {
            get {
                return ResourceManager.GetString("SESSION_VAR_INTMAN_SESSION", resourceCulture);
            }
        }
        
        public static string SESSION_VAR_INTMAN_TFM_COORD {
            get {
                return ResourceManager.GetString("SESSION_VAR_INTMAN_TFM_COORD", resourceCulture);
            }
        }
        
        public static string SmtpServerType_Office365 {
            get {
                return ResourceManager.GetString("SmtpServerType_Office365", resourceCulture);
            }
        }
        
        public static string SmtpServerType_Proxied {
            get {
                return ResourceManager.GetString("SmtpServerType_Proxied", resourceCulture);
            }
        }
        
        public static string SmtpServerType_Smtp {
            get {
                return ResourceManager.GetString("SmtpServerType_Smtp", resourceCulture);
            }
        }
        
        public static string SQL_BINARY_FLD_HEX_PFX {
            get {
                return ResourceManager.GetString("SQL_BINARY_FLD_HEX_PFX", resourceCulture);
            }
        }
        
        public static string SQL_COUNT_STAR {
            get {
                return ResourceManager.GetString("SQL_COUNT_STAR", resourceCulture);
            }
        }
        
        public static string SQL_DATE_FORMAT {
            get {
                return ResourceManager.GetString("SQL_DATE_FORMAT", resourceCulture);
            }
        }
        
        public static string SQL_DATETIME_FORMAT {
            get {
                return ResourceManager.GetString("SQL_DATETIME_FORMAT", resourceCulture);
            }
        }
        
        public static string SQL_FROM {
            get {
                return ResourceManager.GetString("SQL_FROM", resourceCulture);
            }
        }
        
        public static string SQL_INSERT {
            get {
                return ResourceManager.GetString("SQL_INSERT", resourceCulture);
            }
        }
        
        public static string SQL_SELECT {
            get {
                return ResourceManager.GetString("SQL_SELECT", resourceCulture);
            }
        }
        
        public static string SQL_SET {
            get {
                return ResourceManager.GetString("SQL_SET", resourceCulture);
            }
        }
        
        public static string SQL_STR_VAL_QUOTE {
            get {
                return ResourceManager.GetString("SQL_STR_VAL_QUOTE", resourceCulture);
            }
        }
        
        public static string SQL_TIME_FORMAT {
            get {
                return ResourceManager.GetString("SQL_TIME_FORMAT", resourceCulture);
            }
        }
        
        public static string SQL_TOP {
            get {
                return ResourceManager.GetString("SQL_TOP", resourceCulture);
            }
        }
        
        public static string SQL_UPDATE {
            get {
                return ResourceManager.GetString("SQL_UPDATE", resourceCulture);
            }
        }
        
        public static string SQL_VAL_SEP {
            get {
                return ResourceManager.GetString("SQL_VAL_SEP", resourceCulture);
            }
        }
        
        public static string SQL_VALUES {
            get {
                return ResourceManager.GetString("SQL_VALUES", resourceCulture);
            }
        }
        
        public static string SQL_WHERE {
            get {
                return ResourceManager.GetString("SQL_WHERE", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_ADD {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_ADD", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_AMP {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_AMP", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_ARG_SEPARATOR {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_ARG_SEPARATOR", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_CLOSE_BRACKET {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_CLOSE_BRACKET", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_CLOSE_SQ_BRACKET {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_CLOSE_SQ_BRACKET", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_DBL_QUOTE {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_DBL_QUOTE", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_DIV {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_DIV", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_EQ {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_EQ", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_GT {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_GT", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_LIKE_OPERATOR {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_LIKE_OPERATOR", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_LT {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_LT", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_MULT {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_MULT", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_NEXT_STATEMENT {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_NEXT_STATEMENT", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_OPEN_BRACKET {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_OPEN_BRACKET", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_OPEN_SQ_BRACKET {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_OPEN_SQ_BRACKET", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_SNG_QUOTE {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_SNG_QUOTE", resourceCulture);
            }
        }
        
        public static string SQLSTRING_OP_SUB {
            get {
                return ResourceManager.GetString("SQLSTRING_OP_SUB", resourceCulture);
            }
        }
        
        public static string STATEMENT_ATOMIC_OP_TOKENS {
            get {
                return ResourceManager.GetString("STATEMENT_ATOMIC_OP_TOKENS", resourceCulture);
            }
        }
        
        public static string STATEMENT_BOOL_OP_TOKENS {
            get {
                return ResourceManager.GetString("STATEMENT_BOOL_OP_TOKENS", resourceCulture);
            }
        }
        
        public static string strGUID_NULL {
            get {
                return ResourceManager.GetString("strGUID_NULL", resourceCulture);
            }
        }
        
        public static string SVC_AUTH_NAME {
            get {
                return ResourceManager.GetString("SVC_AUTH_NAME", resourceCulture);
            }
        }
        
        public static string SVC_DATASERVICE_NAME {
            get {
                return ResourceManager.GetString("SVC_DATASERVICE_NAME", resourceCulture);
            }
        }
        
        public static string SVC_DATASERVICE_URI_REL_PATH {
            get {
                return ResourceManager.GetString("SVC_DATASERVICE_URI_REL_PATH", resourceCulture);
            }
        }
        
        public static string SVC_INT_SVCS_NAME {
            get {
                return ResourceManager.GetString("SVC_INT_SVCS_NAME", resourceCulture);
            }
        }
        
        public static string SVC_LOG_NAME {
            get {
                return ResourceManager.GetString("SVC_LOG_NAME", resourceCulture);
            }
        }
        
        public static string SVC_PROXY_NAME {
            get {
                return ResourceManager.GetString("SVC_PROXY_NAME", resourceCulture);
            }
        }
        
        public static string SVC_SCHEDULER_NAME {
            get {
                return ResourceManager.GetString("SVC_SCHEDULER_NAME", resourceCulture);
            }
        }
        
        public static string SYS_CONNECT_DYN_COMPANY_FLD {
            get {
                return ResourceManager.GetString("SYS_CONNECT_DYN_COMPANY_FLD", resourceCulture);
            }
        }
        
        public static string SYS_CONNECT_DYN_SYS_CONNECT_OPT {
            get {
                return ResourceManager.GetString("SYS_CONNECT_DYN_SYS_CONNECT_OPT", resourceCulture);
            }
        }
        
        public static string SYS_CONNECT_SYSID_OPT {
            get {
                return ResourceManager.GetString("SYS_CONNECT_SYSID_OPT", resourceCulture);
            }
        }
        
        public static string SYS_CONNECT_TRAN_TYPE_OPT {
            get {
                return ResourceManager.GetString("SYS_CONNECT_TRAN_TYPE_OPT", resourceCulture);
            }
        }
        
        public static string SYS_CONNECT_UPDATE_OP_OPT {
            get {
                return ResourceManager.GetString("SYS_CONNECT_UPDATE_OP_OPT", resourceCulture);
            }
        }
        
        public static string SYSTEMS_TABLE {
            get {
                return ResourceManager.GetString("SYSTEMS_TABLE", resourceCulture);
            }
        }
        
        public static string SYSTEMS_TABLE_SYSTEM_ASSEMBLY {
            get {
                return ResourceManager.GetString("SYSTEMS_TABLE_SYSTEM_ASSEMBLY", resourceCulture);
            }
        }
        
        public static string SYSTEMS_TABLE_SYSTEM_CONNECTION {
            get {
                return ResourceManager.GetString("SYSTEMS_TABLE_SYSTEM_CONNECTION", resourceCulture);
            }
        }
        
        public static string SYSTEMS_TABLE_SYSTEM_DESC {
            get {
                return ResourceManager.GetString("SYSTEMS_TABLE_SYSTEM_DESC", resourceCulture);
            }
        }
        
        public static string SYSTEMS_TABLE_SYSTEM_ID {
            get {
                return ResourceManager.GetString("SYSTEMS_TABLE_SYSTEM_ID", resourceCulture);
            }
        }
        
        public static string SYSTEMS_TABLE_SYSTEM_ORG {
            get {
                return ResourceManager.GetString("SYSTEMS_TABLE_SYSTEM_ORG", resourceCulture);
            }
        }
        
        public static string SYSTEMS_TABLE_SYSTEM_PASS {
            get {
                return ResourceManager.GetString("SYSTEMS_TABLE_SYSTEM_PASS", resourceCulture);
            }
        }
        
        public static string SYSTEMS_TABLE_SYSTEM_TYPE {
            get {
                return ResourceManager.GetString("SYSTEMS_TABLE_SYSTEM_TYPE", resourceCulture);
            }
        }
        
        public static string SYSTEMS_TABLE_SYSTEM_USER {
            get {
                return ResourceManager.GetString("SYSTEMS_TABLE_SYSTEM_USER", resourceCulture);
            }
        }
        
        public static string TASK_EML_ADDRESS_FLTR_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_ADDRESS_FLTR_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_ATTACH_FLTR_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_ATTACH_FLTR_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_ATTACHMENTS_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_ATTACHMENTS_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_BCC_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_BCC_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_BODY {
            get {
                return ResourceManager.GetString("TASK_EML_BODY", resourceCulture);
            }
        }
        
        public static string TASK_EML_CC_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_CC_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_DEL_SVR_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_DEL_SVR_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_DETAIL_LOG {
            get {
                return ResourceManager.GetString("TASK_EML_DETAIL_LOG", resourceCulture);
            }
        }
        
        public static string TASK_EML_EMBED_MIME_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_EMBED_MIME_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_FILE_SAVE_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_FILE_SAVE_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_FROM_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_FROM_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_INDIVIDUAL_EMAILS_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_INDIVIDUAL_EMAILS_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_SEGMENT_DATA_BY_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_SEGMENT_DATA_BY_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_SEND_NO_DATA_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_SEND_NO_DATA_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_SUBJECT {
            get {
                return ResourceManager.GetString("TASK_EML_SUBJECT", resourceCulture);
            }
        }
        
        public static string TASK_EML_SUBJECT_FLTR_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_SUBJECT_FLTR_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_SUMMARY {
            get {
                return ResourceManager.GetString("TASK_EML_SUMMARY", resourceCulture);
            }
        }
        
        public static string TASK_EML_SYSID_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_SYSID_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_TASKTYPE_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_TASKTYPE_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_TO_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_TO_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_UIDL_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_UIDL_OPT", resourceCulture);
            }
        }
        
        public static string TASK_EML_USE_INTERAL_CSS_OPT {
            get {
                return ResourceManager.GetString("TASK_EML_USE_INTERAL_CSS_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_CMPRSS_ADD_EXIST_FILE_OPT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_CMPRSS_ADD_EXIST_FILE_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_CMPRSS_COMPRESS_TYPE_OPT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_CMPRSS_COMPRESS_TYPE_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_CMPRSS_OVERWRITE_OPT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_CMPRSS_OVERWRITE_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_CMPRSS_PASSWORD_OPT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_CMPRSS_PASSWORD_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_COMMAND_OPT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_COMMAND_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_DEST_AUTO_CREATE_PATH_OPT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_DEST_AUTO_CREATE_PATH_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_DEST_FILE_FILTER_OPT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_DEST_FILE_FILTER_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_DEST_PATH_OPT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_DEST_PATH_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_FILEEXT_REPLACEMENT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_FILEEXT_REPLACEMENT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_FILENAME_REPLACEMENT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_FILENAME_REPLACEMENT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_MAX_PROCESSES_OPT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_MAX_PROCESSES_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_SRC_FILE_FILTER_OPT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_SRC_FILE_FILTER_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_SRC_PATH_OPT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_SRC_PATH_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_TASKTYPE_OPT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_TASKTYPE_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_USERDOMAIN_OPT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_USERDOMAIN_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_USERID_OPT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_USERID_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_USERPASS_OPT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_USERPASS_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FILESYS_WORKING_DIR_OPT {
            get {
                return ResourceManager.GetString("TASK_FILESYS_WORKING_DIR_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FTP_DELETEREMOTE_OPT {
            get {
                return ResourceManager.GetString("TASK_FTP_DELETEREMOTE_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FTP_LOCALDIR_OPT {
            get {
                return ResourceManager.GetString("TASK_FTP_LOCALDIR_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FTP_LOCALFILE_OPT {
            get {
                return ResourceManager.GetString("TASK_FTP_LOCALFILE_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FTP_REMOTEDIR_OPT {
            get {
                return ResourceManager.GetString("TASK_FTP_REMOTEDIR_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FTP_REMOTEFILE_OPT {
            get {
                return ResourceManager.GetString("TASK_FTP_REMOTEFILE_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FTP_SYSID_OPT {
            get {
                return ResourceManager.GetString("TASK_FTP_SYSID_OPT", resourceCulture);
            }
        }
        
        public static string TASK_FTP_TASKTYPE_OPT {
            get {
                return ResourceManager.GetString("TASK_FTP_TASKTYPE_OPT", resourceCulture);
            }
        }
        
        public static string TFM_COORD_DBG_FILE_DATA_PFX {
            get {
                return ResourceManager.GetString("TFM_COORD_DBG_FILE_DATA_PFX", resourceCulture);
            }
        }
        
        public static string TFM_COORD_DBG_FILE_META_PFX {
            get {
                return ResourceManager.GetString("TFM_COORD_DBG_FILE_META_PFX", resourceCulture);
            }
        }
        
        public static string TFM_COORD_DBG_XML_FILE_EXT {
            get {
                return ResourceManager.GetString("TFM_COORD_DBG_XML_FILE_EXT", resourceCulture);
            }
        }
        
        public static string TFM_DEF_CSV_READ_INIT_KEY_DETECT_FAILED {
            get {
                return ResourceManager.GetString("TFM_DEF_CSV_READ_INIT_KEY_DETECT_FAILED", resourceCulture);
            }
        }
        
        public static string TFM_DEF_DUPLICATE_RECORD_ID {
            get {
                return ResourceManager.GetString("TFM_DEF_DUPLICATE_RECORD_ID", resourceCulture);
            }
        }
        
        public static string TFM_DEF_READ_INITIATOR_INVALID_FILE_PATH {
            get {
                return ResourceManager.GetString("TFM_DEF_READ_INITIATOR_INVALID_FILE_PATH", resourceCulture);
            }
        }
        
        public static string TFM_READ_INPUT_FILE_REPLACEMENT {
            get {
                return ResourceManager.GetString("TFM_READ_INPUT_FILE_REPLACEMENT", resourceCulture);
            }
        }
        
        public static string TFM_READ_RUNDATE_REPLACEMENT {
            get {
                return ResourceManager.GetString("TFM_READ_RUNDATE_REPLACEMENT", resourceCulture);
            }
        }
        
        public static string TFM_SETUP_ERP_DUP_MAP_FLD {
            get {
                return ResourceManager.GetString("TFM_SETUP_ERP_DUP_MAP_FLD", resourceCulture);
            }
        }
        
        public static string TFM_SETUP_ERP_MAP_TO_DESC_FLD {
            get {
                return ResourceManager.GetString("TFM_SETUP_ERP_MAP_TO_DESC_FLD", resourceCulture);
            }
        }
        
        public static string TFM_SETUP_ERP_MAP_TO_ID_FLD {
            get {
                return ResourceManager.GetString("TFM_SETUP_ERP_MAP_TO_ID_FLD", resourceCulture);
            }
        }
        
        public static string TFM_SYSTEM_FLD_DELETE_TRN {
            get {
                return ResourceManager.GetString("TFM_SYSTEM_FLD_DELETE_TRN", resourceCulture);
            }
        }
        
        public static string TFM_SYSTEM_FLD_ERROR_MSG {
            get {
                return ResourceManager.GetString("TFM_SYSTEM_FLD_ERROR_MSG", resourceCulture);
            }
        }
        
        public static string TFM_SYSTEM_FLD_ERROR_MSG_DESCRIPTION {
            get {
                return ResourceManager.GetString("TFM_SYSTEM_FLD_ERROR_MSG_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string TFM_SYSTEM_FLD_IDENT_FULL_PFX {
            get {
                return ResourceManager.GetString("TFM_SYSTEM_FLD_IDENT_FULL_PFX", resourceCulture);
            }
        }
        
        public static string TFM_SYSTEM_FLD_IDENT_PREFIX {
            get {
                return ResourceManager.GetString("TFM_SYSTEM_FLD_IDENT_PREFIX", resourceCulture);
            }
        }
        
        public static string TFM_SYSTEM_FLD_WARNING_MSG {
            get {
                return ResourceManager.GetString("TFM_SYSTEM_FLD_WARNING_MSG", resourceCulture);
            }
        }
        
        public static string TFM_SYSTEM_FLD_WARNING_MSG_DESCRIPTION {
            get {
                return ResourceManager.GetString("TFM_SYSTEM_FLD_WARNING_MSG_DESCRIPTION", resourceCulture);
            }
        }
        
        public static string TRACE_FILE_NAME {
            get {
                return ResourceManager.GetString("TRACE_FILE_NAME", resourceCulture);
            }
        }
        
        public static string TransactionImportStatus_eDeleted {
            get {
                return ResourceManager.GetString("TransactionImportStatus_eDeleted", resourceCulture);
            }
        }
        
        public static string TransactionImportStatus_eFailed {
            get {
                return ResourceManager.GetString("TransactionImportStatus_eFailed", resourceCulture);
            }
        }
        
        public static string TransactionImportStatus_eSuccess {
            get {
                return ResourceManager.GetString("TransactionImportStatus_eSuccess", resourceCulture);
            }
        }
        
        public static string TransactionImportStatus_eWarning {
            get {
                return ResourceManager.GetString("TransactionImportStatus_eWarning", resourceCulture);
            }
        }
        
        public static string TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD {
            get {
                return ResourceManager.GetString("TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD", resourceCulture);
            }
        }
        
        public static string TransformTypes_eAggregate {
            get {
                return ResourceManager.GetString("TransformTypes_eAggregate", resourceCulture);
            }
        }
        
        public static string TransformTypes_eCustomConnector {
            get {
                return ResourceManager.GetString("TransformTypes_eCustomConnector", resourceCulture);
            }
        }
        
        public static string TransformTypes_eCybersource {
            get {
                return ResourceManager.GetString("TransformTypes_eCybersource", resourceCulture);
            }
        }
        
        public static string TransformTypes_eFilter {
            get {
                return ResourceManager.GetString("TransformTypes_eFilter", resourceCulture);
            }
        }
        
        public static string TransformTypes_eFlatten {
            get {
                return ResourceManager.GetString("TransformTypes_eFlatten", resourceCulture);
            }
        }
        
        public static string TransformTypes_eHeirarchy {
            get {
                return ResourceManager.GetString("TransformTypes_eHeirarchy", resourceCulture);
            }
        }
        
        public static string TransformTypes_eMap {
            get {
                return ResourceManager.GetString("TransformTypes_eMap", resourceCulture);
            }
        }
        
        public static string TransformTypes_eRead {
            get {
                return ResourceManager.GetString("TransformTypes_eRead", resourceCulture);
            }
        }
        
        public static string TransformTypes_eSage200 {
            get {
                return ResourceManager.GetString("TransformTypes_eSage200", resourceCulture);
            }
        }
        
        public static string TransformTypes_eSage50 {
            get {
                return ResourceManager.GetString("TransformTypes_eSage50", resourceCulture);
            }
        }
        
        public static string TransformTypes_eSageAccpac {
            get {
                return ResourceManager.GetString("TransformTypes_eSageAccpac", resourceCulture);
            }
        }
        
        public static string TransformTypes_eSageCRM {
            get {
                return ResourceManager.GetString("TransformTypes_eSageCRM", resourceCulture);
            }
        }
        
        public static string TransformTypes_eSagePay {
            get {
                return ResourceManager.GetString("TransformTypes_eSagePay", resourceCulture);
            }
        }
        
        public static string TransformTypes_eSalesforce {
            get {
                return ResourceManager.GetString("TransformTypes_eSalesforce", resourceCulture);
            }
        }
        
        public static string TransformTypes_eSort {
            get {
                return ResourceManager.GetString("TransformTypes_eSort", resourceCulture);
            }
        }
        
        public static string TransformTypes_eTaskActiveXScript {
            get {
                return ResourceManager.GetString("TransformTypes_eTaskActiveXScript", resourceCulture);
            }
        }
        
        public static string TransformTypes_eTaskEmail {
            get {
                return ResourceManager.GetString("TransformTypes_eTaskEmail", resourceCulture);
            }
        }
        
        public static string TransformTypes_eTaskExecute {
            get {
                return ResourceManager.GetString("TransformTypes_eTaskExecute", resourceCulture);
            }
        }
        
        public static string TransformTypes_eTaskFileSystem {
            get {
                return ResourceManager.GetString("TransformTypes_eTaskFileSystem", resourceCulture);
            }
        }
        
        public static string TransformTypes_eTaskFTP {
            get {
                return ResourceManager.GetString("TransformTypes_eTaskFTP", resourceCulture);
            }
        }
        
        public static string TransformTypes_eTaskProcess {
            get {
                return ResourceManager.GetString("TransformTypes_eTaskProcess", resourceCulture);
            }
        }
        
        public static string TransformTypes_eTaskScript {
            get {
                return ResourceManager.GetString("TransformTypes_eTaskScript", resourceCulture);
            }
        }
        
        public static string TransformTypes_eTranslate {
            get {
                return ResourceManager.GetString("TransformTypes_eTranslate", resourceCulture);
            }
        }
        
        public static string TransformTypes_eWrite {
            get {
                return ResourceManager.GetString("TransformTypes_eWrite", resourceCulture);
            }
        }
        
        public static string UTIL_TESTER_CTL_SUCCESS_MSG {
            get {
                return ResourceManager.GetString("UTIL_TESTER_CTL_SUCCESS_MSG", resourceCulture);
            }
        }
        
        public static string VBSCRIPT_EVAL_CTL_CALLBACK_FUN_STRING {
            get {
                return ResourceManager.GetString("VBSCRIPT_EVAL_CTL_CALLBACK_FUN_STRING", resourceCulture);
            }
        }
        
        public static string VBSCRIPT_EVAL_CTL_EXCEPTION_TEXT_ERR_FORMAT {
            get {
                return ResourceManager.GetString("VBSCRIPT_EVAL_CTL_EXCEPTION_TEXT_ERR_FORMAT", resourceCulture);
            }
        }
        
        public static string VBSCRIPT_EVAL_CTL_EXCEPTION_TEXT_OK {
            get {
                return ResourceManager.GetString("VBSCRIPT_EVAL_CTL_EXCEPTION_TEXT_OK", resourceCulture);
            }
        }
    }
}
