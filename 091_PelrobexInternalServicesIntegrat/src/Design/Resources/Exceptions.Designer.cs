namespace Pelrobex.InternalServices.Integration.Design.Resources {
    public class Exceptions {
        
        private static System.Resources.ResourceManager _resourceManager;

        public static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resourceManager, null)) {
                    _resourceManager = new System.Resources.ResourceManager("Pelrobex.IManWebUI.App_GlobalResources.Exceptions", typeof(Exceptions).Assembly);
                }
                return _resourceManager;
            }
        }

        public static string CONNECTOR_NOT_LICENSED {
            get {
                return ResourceManager.GetString("CONNECTOR_NOT_LICENSED", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string CUSTOM_RDR_INVALID_RECORD_ADD_MSG {
            get {
                return ResourceManager.GetString("CUSTOM_RDR_INVALID_RECORD_ADD_MSG", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string CUSTOM_RDR_INVALID_RECORD_DELETE_MSG {
            get {
                return ResourceManager.GetString("CUSTOM_RDR_INVALID_RECORD_DELETE_MSG", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string CUSTOM_RDR_INVALID_RECORD_ID {
            get {
                return ResourceManager.GetString("CUSTOM_RDR_INVALID_RECORD_ID", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string CUSTOM_RDR_INVALID_TFM_HASH {
            get {
                return ResourceManager.GetString("CUSTOM_RDR_INVALID_TFM_HASH", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string DATABASE_CONNECTOR_INVALID_ID {
            get {
                return ResourceManager.GetString("DATABASE_CONNECTOR_INVALID_ID", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string DESIGN_PAGE_COULD_NOT_SAVE_NULL_JOB_DEF {
            get {
                return ResourceManager.GetString("DESIGN_PAGE_COULD_NOT_SAVE_NULL_JOB_DEF", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string DESIGN_PAGE_DUPLICATE_JOB_NAME {
            get {
                return ResourceManager.GetString("DESIGN_PAGE_DUPLICATE_JOB_NAME", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string DIAG_SER_DUP_TFM_HASH_ID {
            get {
                return ResourceManager.GetString("DIAG_SER_DUP_TFM_HASH_ID", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string DIAG_SER_INVALID_HASH {
            get {
                return ResourceManager.GetString("DIAG_SER_INVALID_HASH", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string DIAG_SER_PARENT_CHILD_TFM_MISMATCH_WARN {
            get {
                return ResourceManager.GetString("DIAG_SER_PARENT_CHILD_TFM_MISMATCH_WARN", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string DIAG_SER_WARNING_MSG {
            get {
                return ResourceManager.GetString("DIAG_SER_WARNING_MSG", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string DYNUI_CTXT_FLD_NO_FIELDNAME {
            get {
                return ResourceManager.GetString("DYNUI_CTXT_FLD_NO_FIELDNAME", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string GEN_PAGE_ERR_CHECK_LOG {
            get {
                return ResourceManager.GetString("GEN_PAGE_ERR_CHECK_LOG", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string GEN_PAGE_ERR_ERR_FMT {
            get {
                return ResourceManager.GetString("GEN_PAGE_ERR_ERR_FMT", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string GEN_PAGE_ERR_MAIL_SEND_ERR {
            get {
                return ResourceManager.GetString("GEN_PAGE_ERR_MAIL_SEND_ERR", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string GENERAL_GRID_TO_SQL_EXCEPTION {
            get {
                return ResourceManager.GetString("GENERAL_GRID_TO_SQL_EXCEPTION", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string HTTP_IO_CTL_WS_BEHAVE_BIND {
            get {
                return ResourceManager.GetString("HTTP_IO_CTL_WS_BEHAVE_BIND", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string IMAGE_RETRIEVE_FACTORY_INVALID_EXT_SYSTEM {
            get {
                return ResourceManager.GetString("IMAGE_RETRIEVE_FACTORY_INVALID_EXT_SYSTEM", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string IMAGE_RETRIEVE_FACTORY_MISSING_VALUE {
            get {
                return ResourceManager.GetString("IMAGE_RETRIEVE_FACTORY_MISSING_VALUE", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string IMAGE_RETRIEVE_INVALID_ID {
            get {
                return ResourceManager.GetString("IMAGE_RETRIEVE_INVALID_ID", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string IMAGE_RETRIEVE_INVALID_ID_FMT {
            get {
                return ResourceManager.GetString("IMAGE_RETRIEVE_INVALID_ID_FMT", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string IMAGE_RETRIEVE_INVALID_SYSTEM_ID_FORMAT {
            get {
                return ResourceManager.GetString("IMAGE_RETRIEVE_INVALID_SYSTEM_ID_FORMAT", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string JOB_ADD_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("JOB_ADD_ALREADY_EXISTS", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string JOB_ADD_ERR {
            get {
                return ResourceManager.GetString("JOB_ADD_ERR", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string JOB_ADD_LOAD_DEL_INVALID_REQUEST {
            get {
                return ResourceManager.GetString("JOB_ADD_LOAD_DEL_INVALID_REQUEST", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string JOB_DELETE_ERR {
            get {
                return ResourceManager.GetString("JOB_DELETE_ERR", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string JOB_DELETE_INVALID_CONFIRM {
            get {
                return ResourceManager.GetString("JOB_DELETE_INVALID_CONFIRM", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string JOB_LOAD_ERR {
            get {
                return ResourceManager.GetString("JOB_LOAD_ERR", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string JOB_UPLOAD_EXCEPTION {
            get {
                return ResourceManager.GetString("JOB_UPLOAD_EXCEPTION", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string MONITOR_REQUIRES_SINGULAR_CONCURRENCY {
            get {
                return ResourceManager.GetString("MONITOR_REQUIRES_SINGULAR_CONCURRENCY", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string PASSWORD_SVC_BAD_ENTITY {
            get {
                return ResourceManager.GetString("PASSWORD_SVC_BAD_ENTITY", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string PASSWORD_SVC_BAD_ENTITY_VALUE {
            get {
                return ResourceManager.GetString("PASSWORD_SVC_BAD_ENTITY_VALUE", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string PASSWORD_SVC_BAD_TOKEN {
            get {
                return ResourceManager.GetString("PASSWORD_SVC_BAD_TOKEN", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string PASSWORD_SVC_BAD_TOKEN_STRING {
            get {
                return ResourceManager.GetString("PASSWORD_SVC_BAD_TOKEN_STRING", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string PASSWORD_SVC_INVALID_TOKEN_NAME {
            get {
                return ResourceManager.GetString("PASSWORD_SVC_INVALID_TOKEN_NAME", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string PATH_VALIDATION_ERR {
            get {
                return ResourceManager.GetString("PATH_VALIDATION_ERR", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string PATH_VALIDATION_UNEXPECTED_ERR {
            get {
                return ResourceManager.GetString("PATH_VALIDATION_UNEXPECTED_ERR", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string PRESENTER_PXY_END_PNT_EXCEPTION {
            get {
                return ResourceManager.GetString("PRESENTER_PXY_END_PNT_EXCEPTION", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string PRESENTER_PXY_GENERAL_COMM_EXCEPTION {
            get {
                return ResourceManager.GetString("PRESENTER_PXY_GENERAL_COMM_EXCEPTION", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string PRESENTER_PXY_ILLFORMED_URI {
            get {
                return ResourceManager.GetString("PRESENTER_PXY_ILLFORMED_URI", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string REFRESH_READER_SCHEMA_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("REFRESH_READER_SCHEMA_NOT_SUPPORTED", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string PRESENTER_PXY_SESSION_TERM_EXCEPTION {
            get {
                return ResourceManager.GetString("PRESENTER_PXY_SESSION_TERM_EXCEPTION", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string SESSION_STATE_RESET {
            get {
                return ResourceManager.GetString("SESSION_STATE_RESET", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string SETUP_CTL_DUPLICATE_PKEY {
            get {
                return ResourceManager.GetString("SETUP_CTL_DUPLICATE_PKEY", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string SETUP_CTL_INVALID_CONTROL_ID {
            get {
                return ResourceManager.GetString("SETUP_CTL_INVALID_CONTROL_ID", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string SETUP_SYS_CONNECT_PASSWORDS_DO_NOT_MATCH {
            get {
                return ResourceManager.GetString("SETUP_SYS_CONNECT_PASSWORDS_DO_NOT_MATCH", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string SYSTEM_CONNECTOR_SYSTEM_DELETED_DESCRIPTION {
            get {
                return ResourceManager.GetString("SYSTEM_CONNECTOR_SYSTEM_DELETED_DESCRIPTION", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string SYSTEM_CONNECTOR_SYSTEM_MISSING {
            get {
                return ResourceManager.GetString("SYSTEM_CONNECTOR_SYSTEM_MISSING", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string SYSTEM_CONNECTOR_TYPE_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("SYSTEM_CONNECTOR_TYPE_NOT_SUPPORTED", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string TFM_SETUP_CANNOT_PARSE_TFM_SUBTYPE {
            get {
                return ResourceManager.GetString("TFM_SETUP_CANNOT_PARSE_TFM_SUBTYPE", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string TFM_SETUP_CANNOT_PARSE_TFM_TYPE {
            get {
                return ResourceManager.GetString("TFM_SETUP_CANNOT_PARSE_TFM_TYPE", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string TFM_SETUP_INVALID_DEFINITION {
            get {
                return ResourceManager.GetString("TFM_SETUP_INVALID_DEFINITION", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string TFM_SETUP_INVALID_TFM_HASHCODE {
            get {
                return ResourceManager.GetString("TFM_SETUP_INVALID_TFM_HASHCODE", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string TRANSFORM_BIND_FORMAT_EXCEPTION {
            get {
                return ResourceManager.GetString("TRANSFORM_BIND_FORMAT_EXCEPTION", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }

        public static string TRANSFORM_BIND_MSG {
            get {
                return ResourceManager.GetString("TRANSFORM_BIND_MSG", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string VBSCRIPT_EVAL_INVALID_REQUEST {
            get {
                return ResourceManager.GetString("VBSCRIPT_EVAL_INVALID_REQUEST", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string WKFLOW_FORM_INVALID_PATH {
            get {
                return ResourceManager.GetString("WKFLOW_FORM_INVALID_PATH", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string WKFLOW_NOT_AUTHORISED {
            get {
                return ResourceManager.GetString("WKFLOW_NOT_AUTHORISED", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
        
        public static string WKFLOW_SETUP_ERROR_LOADING {
            get {
                return ResourceManager.GetString("WKFLOW_SETUP_ERROR_LOADING", global::System.Globalization.CultureInfo.CurrentUICulture);
            }
        }
    }
}
