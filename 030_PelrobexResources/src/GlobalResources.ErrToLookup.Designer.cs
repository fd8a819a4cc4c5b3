namespace Pelrobex.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class GlobalResources {
        
        /// <summary>
        ///   Looks up a localized string similar to Notification of major version timeline limitation.  This version of the database is too high. The highest version supported: {0}. Version in Database: {1}. Please contact Pelrobex Ltd for upgrade procedures..
        /// </summary>
        public static string ERR_DATABASE_VERSION_OUT_OF_RANGE {
            get {
                return ResourceManager.GetString("ERR_DATABASE_VERSION_OUT_OF_RANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Catastrophic error file {0} could not be written: {1}.
        /// </summary>
        public static string ERRLOG_CATASTROPHIC_ERR_FILE {
            get {
                return ResourceManager.GetString("ERRLOG_CATASTROPHIC_ERR_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File.
        /// </summary>
        public static string ERRLOG_LOG_FILE {
            get {
                return ResourceManager.GetString("ERRLOG_LOG_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;*SEP*&gt;.
        /// </summary>
        public static string ERRLOG_LOG_SPACER {
            get {
                return ResourceManager.GetString("ERRLOG_LOG_SPACER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ERRLOG.
        /// </summary>
        public static string ERRLOG_TABLE {
            get {
                return ResourceManager.GetString("ERRLOG_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to eSecurityRoles_eMaintainLookups.
        /// </summary>
        public static string eSecurityRoles_eMaintainLookups {
            get {
                return ResourceManager.GetString("eSecurityRoles_eMaintainLookups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to eSecurityRoles_eScheduleJob.
        /// </summary>
        public static string eSecurityRoles_eScheduleJob {
            get {
                return ResourceManager.GetString("eSecurityRoles_eScheduleJob", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cybersource.
        /// </summary>
        public static string eSystemTypeEnum_eCybersource {
            get {
                return ResourceManager.GetString("eSystemTypeEnum_eCybersource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sage 200.
        /// </summary>
        public static string eSystemTypeEnum_eSage200 {
            get {
                return ResourceManager.GetString("eSystemTypeEnum_eSage200", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sage 50.
        /// </summary>
        public static string eSystemTypeEnum_eSage50 {
            get {
                return ResourceManager.GetString("eSystemTypeEnum_eSage50", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SageAccpac.
        /// </summary>
        public static string eSystemTypeEnum_eSageAccpac {
            get {
                return ResourceManager.GetString("eSystemTypeEnum_eSageAccpac", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sage CRM.
        /// </summary>
        public static string eSystemTypeEnum_eSageCRM {
            get {
                return ResourceManager.GetString("eSystemTypeEnum_eSageCRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SagePay.
        /// </summary>
        public static string eSystemTypeEnum_eSagePay {
            get {
                return ResourceManager.GetString("eSystemTypeEnum_eSagePay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sage X3.
        /// </summary>
        public static string eSystemTypeEnum_eSageX3 {
            get {
                return ResourceManager.GetString("eSystemTypeEnum_eSageX3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Salesforce.com.
        /// </summary>
        public static string eSystemTypeEnum_eSalesforce {
            get {
                return ResourceManager.GetString("eSystemTypeEnum_eSalesforce", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Abort.
        /// </summary>
        public static string eTransformErrorAction_eTransformErrorActionAbort {
            get {
                return ResourceManager.GetString("eTransformErrorAction_eTransformErrorActionAbort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Continue.
        /// </summary>
        public static string eTransformErrorAction_eTransformErrorActionContinue {
            get {
                return ResourceManager.GetString("eTransformErrorAction_eTransformErrorActionContinue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reject Record.
        /// </summary>
        public static string eTransformErrorAction_eTransformErrorActionRejectRecord {
            get {
                return ResourceManager.GetString("eTransformErrorAction_eTransformErrorActionRejectRecord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Abort.
        /// </summary>
        public static string eTransformFailure_eTransformFailureAbort {
            get {
                return ResourceManager.GetString("eTransformFailure_eTransformFailureAbort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Continue.
        /// </summary>
        public static string eTransformFailure_eTransformFailureContinue {
            get {
                return ResourceManager.GetString("eTransformFailure_eTransformFailureContinue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application.
        /// </summary>
        public static string EVENT_LOG_SOURCE_APP_NAME {
            get {
                return ResourceManager.GetString("EVENT_LOG_SOURCE_APP_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel 97-2003.
        /// </summary>
        public static string ExcelVersionType_eVersion2003 {
            get {
                return ResourceManager.GetString("ExcelVersionType_eVersion2003", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Excel 2007 or later.
        /// </summary>
        public static string ExcelVersionType_eVersion2007 {
            get {
                return ResourceManager.GetString("ExcelVersionType_eVersion2007", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data Files are not open.
        /// </summary>
        public static string FILE_READ_CTRL_MSG_FILES_NOT_OPEN {
            get {
                return ResourceManager.GetString("FILE_READ_CTRL_MSG_FILES_NOT_OPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Directory Separator.
        /// </summary>
        public static string FILE_WRAP_DIR_SEPARATOR {
            get {
                return ResourceManager.GetString("FILE_WRAP_DIR_SEPARATOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate File Marker.
        /// </summary>
        public static string FILE_WRAP_DUP_FILE_MARKER {
            get {
                return ResourceManager.GetString("FILE_WRAP_DUP_FILE_MARKER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to .fwf.
        /// </summary>
        public static string FILE_WRAP_EXTENSION {
            get {
                return ResourceManager.GetString("FILE_WRAP_EXTENSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UNC Prefix.
        /// </summary>
        public static string FILE_WRAP_UNC_PREFIX {
            get {
                return ResourceManager.GetString("FILE_WRAP_UNC_PREFIX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FILEEVENTS.
        /// </summary>
        public static string FILEEVENTS_TABLE {
            get {
                return ResourceManager.GetString("FILEEVENTS_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string FILEEVENTS_TABLE_DESCRIPTION {
            get {
                return ResourceManager.GetString("FILEEVENTS_TABLE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Filter.
        /// </summary>
        public static string FILEEVENTS_TABLE_FILTER {
            get {
                return ResourceManager.GetString("FILEEVENTS_TABLE_FILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Events ID.
        /// </summary>
        public static string FILEEVENTS_TABLE_ID {
            get {
                return ResourceManager.GetString("FILEEVENTS_TABLE_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job ID.
        /// </summary>
        public static string FILEEVENTS_TABLE_JOB_ID {
            get {
                return ResourceManager.GetString("FILEEVENTS_TABLE_JOB_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logon User.
        /// </summary>
        public static string FILEEVENTS_TABLE_LOGON_USER {
            get {
                return ResourceManager.GetString("FILEEVENTS_TABLE_LOGON_USER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        public static string FILEEVENTS_TABLE_PASSWORD {
            get {
                return ResourceManager.GetString("FILEEVENTS_TABLE_PASSWORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path.
        /// </summary>
        public static string FILEEVENTS_TABLE_PATH {
            get {
                return ResourceManager.GetString("FILEEVENTS_TABLE_PATH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Watch Types.
        /// </summary>
        public static string FILEEVENTS_TABLE_WATCH_TYPES {
            get {
                return ResourceManager.GetString("FILEEVENTS_TABLE_WATCH_TYPES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link Check Schedule (s).
        /// </summary>
        public static string FileWatcher_LinkCheck_Schedule {
            get {
                return ResourceManager.GetString("FileWatcher_LinkCheck_Schedule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The network/path to this file {0} is not reachable: Last check attempt was made at: {1}. Last message: {2}.
        /// </summary>
        public static string FileWatcher_Msg_LinkInvalid {
            get {
                return ResourceManager.GetString("FileWatcher_Msg_LinkInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The network/path to this file {0} is reachable: Last check attempt was made at: {1}. Last message: {2}.
        /// </summary>
        public static string FileWatcher_Msg_LinkValid {
            get {
                return ResourceManager.GetString("FileWatcher_Msg_LinkValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HH:mm:ss:fff.
        /// </summary>
        public static string FORMAT_MILLISECOND {
            get {
                return ResourceManager.GetString("FORMAT_MILLISECOND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to dd/MM/yyyy.
        /// </summary>
        public static string FORMAT_REVERSE_DATE {
            get {
                return ResourceManager.GetString("FORMAT_REVERSE_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to dd/mm/yyyy hh:mm:ss.
        /// </summary>
        public static string FORMAT_REVERSE_DATETIME {
            get {
                return ResourceManager.GetString("FORMAT_REVERSE_DATETIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HH:mm.
        /// </summary>
        public static string FORMAT_TIME {
            get {
                return ResourceManager.GetString("FORMAT_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HH:mm:ss.
        /// </summary>
        public static string FORMAT_TIME_HMS {
            get {
                return ResourceManager.GetString("FORMAT_TIME_HMS", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boundary.
        /// </summary>
        public static string FormUrlMultipartParameterType_Boundary {
            get {
                return ResourceManager.GetString("FormUrlMultipartParameterType_Boundary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content Disposition.
        /// </summary>
        public static string FormUrlMultipartParameterType_ContentDisposition {
            get {
                return ResourceManager.GetString("FormUrlMultipartParameterType_ContentDisposition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field Data.
        /// </summary>
        public static string FormUrlMultipartParameterType_Field {
            get {
                return ResourceManager.GetString("FormUrlMultipartParameterType_Field", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Data.
        /// </summary>
        public static string FormUrlMultipartParameterType_File {
            get {
                return ResourceManager.GetString("FormUrlMultipartParameterType_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SSH Read.
        /// </summary>
        public static string FTP_SSH_MODE_READ {
            get {
                return ResourceManager.GetString("FTP_SSH_MODE_READ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SSH Write.
        /// </summary>
        public static string FTP_SSH_MODE_WRITE {
            get {
                return ResourceManager.GetString("FTP_SSH_MODE_WRITE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Existing.
        /// </summary>
        public static string FTP_SSH_WRITE_MODE_OPEN_EXISTING {
            get {
                return ResourceManager.GetString("FTP_SSH_WRITE_MODE_OPEN_EXISTING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite.
        /// </summary>
        public static string FTP_SSH_WRITE_MODE_OVERWRITE {
            get {
                return ResourceManager.GetString("FTP_SSH_WRITE_MODE_OVERWRITE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create New.
        /// </summary>
        public static string FTP_SSH_WRITE_MODE_WRITENEW {
            get {
                return ResourceManager.GetString("FTP_SSH_WRITE_MODE_WRITENEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FTP.
        /// </summary>
        public static string FTP_TABLE {
            get {
                return ResourceManager.GetString("FTP_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FTP Address.
        /// </summary>
        public static string FTP_TABLE_FTP_ADDRESS {
            get {
                return ResourceManager.GetString("FTP_TABLE_FTP_ADDRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string FTP_TABLE_FTP_DESC {
            get {
                return ResourceManager.GetString("FTP_TABLE_FTP_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FTP ID.
        /// </summary>
        public static string FTP_TABLE_FTP_ID {
            get {
                return ResourceManager.GetString("FTP_TABLE_FTP_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Implicit SSL.
        /// </summary>
        public static string FTP_TABLE_FTP_IMPLICIT_SSL {
            get {
                return ResourceManager.GetString("FTP_TABLE_FTP_IMPLICIT_SSL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FTP Password.
        /// </summary>
        public static string FTP_TABLE_FTP_PASS {
            get {
                return ResourceManager.GetString("FTP_TABLE_FTP_PASS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FTP Port.
        /// </summary>
        public static string FTP_TABLE_FTP_PORT {
            get {
                return ResourceManager.GetString("FTP_TABLE_FTP_PORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SSH.
        /// </summary>
        public static string FTP_TABLE_FTP_SSH {
            get {
                return ResourceManager.GetString("FTP_TABLE_FTP_SSH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SSL.
        /// </summary>
        public static string FTP_TABLE_FTP_SSL {
            get {
                return ResourceManager.GetString("FTP_TABLE_FTP_SSL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FTP User.
        /// </summary>
        public static string FTP_TABLE_FTP_USER {
            get {
                return ResourceManager.GetString("FTP_TABLE_FTP_USER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active.
        /// </summary>
        public static string FTPConnectionType_Active {
            get {
                return ResourceManager.GetString("FTPConnectionType_Active", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extended Passive.
        /// </summary>
        public static string FTPConnectionType_ExtendedPassive {
            get {
                return ResourceManager.GetString("FTPConnectionType_ExtendedPassive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Passive.
        /// </summary>
        public static string FTPConnectionType_Passive {
            get {
                return ResourceManager.GetString("FTPConnectionType_Passive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ISO_COUNTRY.
        /// </summary>
        public static string FUNCTION_ISO_COUNTRY_LOOKUP_ID {
            get {
                return ResourceManager.GetString("FUNCTION_ISO_COUNTRY_LOOKUP_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to $VAL.
        /// </summary>
        public static string GLOB_REPLACEMENT_IDENTIFIER {
            get {
                return ResourceManager.GetString("GLOB_REPLACEMENT_IDENTIFIER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;.
        /// </summary>
        public static string GLOB_STR_APOS {
            get {
                return ResourceManager.GetString("GLOB_STR_APOS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to *.
        /// </summary>
        public static string GLOB_STR_ASTERISK {
            get {
                return ResourceManager.GetString("GLOB_STR_ASTERISK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to @.
        /// </summary>
        public static string GLOB_STR_AT_SYMBOL {
            get {
                return ResourceManager.GetString("GLOB_STR_AT_SYMBOL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to \.
        /// </summary>
        public static string GLOB_STR_BACK_SLASH {
            get {
                return ResourceManager.GetString("GLOB_STR_BACK_SLASH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ).
        /// </summary>
        public static string GLOB_STR_CL_BRCKT {
            get {
                return ResourceManager.GetString("GLOB_STR_CL_BRCKT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to }.
        /// </summary>
        public static string GLOB_STR_CL_PNTD_BRCKT {
            get {
                return ResourceManager.GetString("GLOB_STR_CL_PNTD_BRCKT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ].
        /// </summary>
        public static string GLOB_STR_CL_SQ_BRCKT {
            get {
                return ResourceManager.GetString("GLOB_STR_CL_SQ_BRCKT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to :.
        /// </summary>
        public static string GLOB_STR_COLON {
            get {
                return ResourceManager.GetString("GLOB_STR_COLON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ,.
        /// </summary>
        public static string GLOB_STR_COMMA {
            get {
                return ResourceManager.GetString("GLOB_STR_COMMA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to -.
        /// </summary>
        public static string GLOB_STR_DASH {
            get {
                return ResourceManager.GetString("GLOB_STR_DASH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to .
        ///.
        /// </summary>
        public static string GLOB_STR_DOT {
            get {
                return ResourceManager.GetString("GLOB_STR_DOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to =.
        /// </summary>
        public static string GLOB_STR_EQUALS {
            get {
                return ResourceManager.GetString("GLOB_STR_EQUALS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to /.
        /// </summary>
        public static string GLOB_STR_FWD_SLASH {
            get {
                return ResourceManager.GetString("GLOB_STR_FWD_SLASH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to #.
        /// </summary>
        public static string GLOB_STR_HASH {
            get {
                return ResourceManager.GetString("GLOB_STR_HASH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (.
        /// </summary>
        public static string GLOB_STR_OPN_BRCKT {
            get {
                return ResourceManager.GetString("GLOB_STR_OPN_BRCKT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {.
        /// </summary>
        public static string GLOB_STR_OPN_PNTD_BRCKT {
            get {
                return ResourceManager.GetString("GLOB_STR_OPN_PNTD_BRCKT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [.
        /// </summary>
        public static string GLOB_STR_OPN_SQ_BRCKT {
            get {
                return ResourceManager.GetString("GLOB_STR_OPN_SQ_BRCKT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to %.
        /// </summary>
        public static string GLOB_STR_PERCENT {
            get {
                return ResourceManager.GetString("GLOB_STR_PERCENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to |.
        /// </summary>
        public static string GLOB_STR_PIPE {
            get {
                return ResourceManager.GetString("GLOB_STR_PIPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ".
        /// </summary>
        public static string GLOB_STR_QUOTE {
            get {
                return ResourceManager.GetString("GLOB_STR_QUOTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ;.
        /// </summary>
        public static string GLOB_STR_SEMI_COLON {
            get {
                return ResourceManager.GetString("GLOB_STR_SEMI_COLON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to .
        /// </summary>
        public static string GLOB_STR_SPACE {
            get {
                return ResourceManager.GetString("GLOB_STR_SPACE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _.
        /// </summary>
        public static string GLOB_STR_UNDERSCORE {
            get {
                return ResourceManager.GetString("GLOB_STR_UNDERSCORE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 0.
        /// </summary>
        public static string GLOB_STR_ZERO {
            get {
                return ResourceManager.GetString("GLOB_STR_ZERO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to :.
        /// </summary>
        public static string gstrColon {
            get {
                return ResourceManager.GetString("gstrColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to .
        ///.
        /// </summary>
        public static string gstrDot {
            get {
                return ResourceManager.GetString("gstrDot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to \.
        /// </summary>
        public static string gstrPathSep {
            get {
                return ResourceManager.GetString("gstrPathSep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &apos;.
        /// </summary>
        public static string gstrSQuote {
            get {
                return ResourceManager.GetString("gstrSQuote", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AUTH_ID.
        /// </summary>
        public static string HTTP_AUTH_AUTH_ID_OPT {
            get {
                return ResourceManager.GetString("HTTP_AUTH_AUTH_ID_OPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AUTH_TYPE.
        /// </summary>
        public static string HTTP_AUTH_TYPE_OPT {
            get {
                return ResourceManager.GetString("HTTP_AUTH_TYPE_OPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mozilla/5.0 (Windows; U; MSIE 9.0; WIndows NT 9.0; en-US).
        /// </summary>
        public static string HTTP_HEADER_USER_AGENT_IE9 {
            get {
                return ResourceManager.GetString("HTTP_HEADER_USER_AGENT_IE9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BASIC.
        /// </summary>
        public static string HttpAuthenticationType_eBasicAuthentication {
            get {
                return ResourceManager.GetString("HttpAuthenticationType_eBasicAuthentication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string HttpAuthenticationType_eNone {
            get {
                return ResourceManager.GetString("HttpAuthenticationType_eNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OAuth 2.0.
        /// </summary>
        public static string HttpAuthenticationType_eOAuth20 {
            get {
                return ResourceManager.GetString("HttpAuthenticationType_eOAuth20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Form URL Encoded.
        /// </summary>
        public static string HttpContentType_eFormURL {
            get {
                return ResourceManager.GetString("HttpContentType_eFormURL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to JSON.
        /// </summary>
        public static string HttpContentType_eJSON {
            get {
                return ResourceManager.GetString("HttpContentType_eJSON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string HttpContentType_eNone {
            get {
                return ResourceManager.GetString("HttpContentType_eNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SOAP XML.
        /// </summary>
        public static string HttpContentType_eSOAPXml {
            get {
                return ResourceManager.GetString("HttpContentType_eSOAPXml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text CSV.
        /// </summary>
        public static string HttpContentType_eTextCSV {
            get {
                return ResourceManager.GetString("HttpContentType_eTextCSV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to XML.
        /// </summary>
        public static string HttpContentType_eXml {
            get {
                return ResourceManager.GetString("HttpContentType_eXml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DELETE.
        /// </summary>
        public static string HttpMethod_Delete {
            get {
                return ResourceManager.GetString("HttpMethod_Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GET.
        /// </summary>
        public static string HttpMethod_Get {
            get {
                return ResourceManager.GetString("HttpMethod_Get", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to POST.
        /// </summary>
        public static string HttpMethod_Post {
            get {
                return ResourceManager.GetString("HttpMethod_Post", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to POST/PUT.
        /// </summary>
        public static string HttpMethod_PostPut {
            get {
                return ResourceManager.GetString("HttpMethod_PostPut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PUT.
        /// </summary>
        public static string HttpMethod_Put {
            get {
                return ResourceManager.GetString("HttpMethod_Put", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leaky Bucket.
        /// </summary>
        public static string HttpThrottle_eLeakyBucket {
            get {
                return ResourceManager.GetString("HttpThrottle_eLeakyBucket", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string HttpThrottle_eNone {
            get {
                return ResourceManager.GetString("HttpThrottle_eNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DELETE.
        /// </summary>
        public static string HttpVerb_eDelete {
            get {
                return ResourceManager.GetString("HttpVerb_eDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GET.
        /// </summary>
        public static string HttpVerb_eGet {
            get {
                return ResourceManager.GetString("HttpVerb_eGet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MERGE.
        /// </summary>
        public static string HttpVerb_eMerge {
            get {
                return ResourceManager.GetString("HttpVerb_eMerge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PATCH.
        /// </summary>
        public static string HttpVerb_ePatch {
            get {
                return ResourceManager.GetString("HttpVerb_ePatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to POST.
        /// </summary>
        public static string HttpVerb_ePost {
            get {
                return ResourceManager.GetString("HttpVerb_ePost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PUT.
        /// </summary>
        public static string HttpVerb_ePut {
            get {
                return ResourceManager.GetString("HttpVerb_ePut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recycle.
        /// </summary>
        public static string IISState_Recycle {
            get {
                return ResourceManager.GetString("IISState_Recycle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to start.
        /// </summary>
        public static string IISState_Start {
            get {
                return ResourceManager.GetString("IISState_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop.
        /// </summary>
        public static string IISState_Stop {
            get {
                return ResourceManager.GetString("IISState_Stop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string IISState_Unknown {
            get {
                return ResourceManager.GetString("IISState_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Green-Tick-24.png.
        /// </summary>
        public static string IMAGE_ICON_OK {
            get {
                return ResourceManager.GetString("IMAGE_ICON_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Red-Cross-24.png.
        /// </summary>
        public static string IMAGE_ICON_WRONG {
            get {
                return ResourceManager.GetString("IMAGE_ICON_WRONG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to bDset_.
        /// </summary>
        public static string IMAN_DATA_SERVICE_DATASET_PKEY_PFX {
            get {
                return ResourceManager.GetString("IMAN_DATA_SERVICE_DATASET_PKEY_PFX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Valid Rows.
        /// </summary>
        public static string ImportCommitLevel_eAllOK {
            get {
                return ResourceManager.GetString("ImportCommitLevel_eAllOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disregard Errors.
        /// </summary>
        public static string ImportCommitLevel_eDisreagrdErrors {
            get {
                return ResourceManager.GetString("ImportCommitLevel_eDisreagrdErrors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disregard Warnings.
        /// </summary>
        public static string ImportCommitLevel_eDisregardWarnings {
            get {
                return ResourceManager.GetString("ImportCommitLevel_eDisregardWarnings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Post Nothing.
        /// </summary>
        public static string ImportCommitLevel_ePostNothing {
            get {
                return ResourceManager.GetString("ImportCommitLevel_ePostNothing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Binary.
        /// </summary>
        public static string IntManFieldTypeEnum_eBinary {
            get {
                return ResourceManager.GetString("IntManFieldTypeEnum_eBinary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Boolean.
        /// </summary>
        public static string IntManFieldTypeEnum_eBoolean {
            get {
                return ResourceManager.GetString("IntManFieldTypeEnum_eBoolean", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string IntManFieldTypeEnum_eDate {
            get {
                return ResourceManager.GetString("IntManFieldTypeEnum_eDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decimal.
        /// </summary>
        public static string IntManFieldTypeEnum_eDecimal {
            get {
                return ResourceManager.GetString("IntManFieldTypeEnum_eDecimal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Long Integer.
        /// </summary>
        public static string IntManFieldTypeEnum_eLongInt {
            get {
                return ResourceManager.GetString("IntManFieldTypeEnum_eLongInt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String.
        /// </summary>
        public static string IntManFieldTypeEnum_eString {
            get {
                return ResourceManager.GetString("IntManFieldTypeEnum_eString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DB Controller.
        /// </summary>
        public static string IOControllerType_eDBController {
            get {
                return ResourceManager.GetString("IOControllerType_eDBController", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Controller.
        /// </summary>
        public static string IOControllerType_eEmailController {
            get {
                return ResourceManager.GetString("IOControllerType_eEmailController", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Controller.
        /// </summary>
        public static string IOControllerType_eFileController {
            get {
                return ResourceManager.GetString("IOControllerType_eFileController", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Client Controller.
        /// </summary>
        public static string IOControllerType_eHttpController {
            get {
                return ResourceManager.GetString("IOControllerType_eHttpController", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Listener Controller.
        /// </summary>
        public static string IOControllerType_eHttpListenerController {
            get {
                return ResourceManager.GetString("IOControllerType_eHttpListenerController", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parameter Controller.
        /// </summary>
        public static string IOControllerType_eParameterController {
            get {
                return ResourceManager.GetString("IOControllerType_eParameterController", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transaction Controller.
        /// </summary>
        public static string IOControllerType_eTransactionController {
            get {
                return ResourceManager.GetString("IOControllerType_eTransactionController", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ISO_COUNTRY.
        /// </summary>
        public static string ISOCOUNTRY_TABLE {
            get {
                return ResourceManager.GetString("ISOCOUNTRY_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CURRENCY.
        /// </summary>
        public static string ISOCOUNTRY_TABLE_FLD_CURRENCY {
            get {
                return ResourceManager.GetString("ISOCOUNTRY_TABLE_FLD_CURRENCY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DEMONYM_SFX.
        /// </summary>
        public static string ISOCOUNTRY_TABLE_FLD_DEMONYM_SFX {
            get {
                return ResourceManager.GetString("ISOCOUNTRY_TABLE_FLD_DEMONYM_SFX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IANA_TLD.
        /// </summary>
        public static string ISOCOUNTRY_TABLE_FLD_IANA_TLD {
            get {
                return ResourceManager.GetString("ISOCOUNTRY_TABLE_FLD_IANA_TLD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ISEU.
        /// </summary>
        public static string ISOCOUNTRY_TABLE_FLD_ISEU {
            get {
                return ResourceManager.GetString("ISOCOUNTRY_TABLE_FLD_ISEU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ISO2.
        /// </summary>
        public static string ISOCOUNTRY_TABLE_FLD_ISO2 {
            get {
                return ResourceManager.GetString("ISOCOUNTRY_TABLE_FLD_ISO2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ISO3.
        /// </summary>
        public static string ISOCOUNTRY_TABLE_FLD_ISO3 {
            get {
                return ResourceManager.GetString("ISOCOUNTRY_TABLE_FLD_ISO3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NAME_SFX.
        /// </summary>
        public static string ISOCOUNTRY_TABLE_FLD_NAME_SFX {
            get {
                return ResourceManager.GetString("ISOCOUNTRY_TABLE_FLD_NAME_SFX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NUM_CODE.
        /// </summary>
        public static string ISOCOUNTRY_TABLE_FLD_NUM_CODE {
            get {
                return ResourceManager.GetString("ISOCOUNTRY_TABLE_FLD_NUM_CODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PHONE_PFX.
        /// </summary>
        public static string ISOCOUNTRY_TABLE_FLD_PHONE_PFX {
            get {
                return ResourceManager.GetString("ISOCOUNTRY_TABLE_FLD_PHONE_PFX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SYNONYM_SFX.
        /// </summary>
        public static string ISOCOUNTRY_TABLE_FLD_SYNONYM_SFX {
            get {
                return ResourceManager.GetString("ISOCOUNTRY_TABLE_FLD_SYNONYM_SFX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By Minute.
        /// </summary>
        public static string JobScheduleFrequency_ByMinute {
            get {
                return ResourceManager.GetString("JobScheduleFrequency_ByMinute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to By Second.
        /// </summary>
        public static string JobScheduleFrequency_BySecond {
            get {
                return ResourceManager.GetString("JobScheduleFrequency_BySecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Daily.
        /// </summary>
        public static string JobScheduleFrequency_Daily {
            get {
                return ResourceManager.GetString("JobScheduleFrequency_Daily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hourly.
        /// </summary>
        public static string JobScheduleFrequency_Hourly {
            get {
                return ResourceManager.GetString("JobScheduleFrequency_Hourly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monthly.
        /// </summary>
        public static string JobScheduleFrequency_Monthly {
            get {
                return ResourceManager.GetString("JobScheduleFrequency_Monthly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Now.
        /// </summary>
        public static string JobScheduleFrequency_Now {
            get {
                return ResourceManager.GetString("JobScheduleFrequency_Now", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weekly.
        /// </summary>
        public static string JobScheduleFrequency_Weekly {
            get {
                return ResourceManager.GetString("JobScheduleFrequency_Weekly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yearly.
        /// </summary>
        public static string JobScheduleFrequency_Yearly {
            get {
                return ResourceManager.GetString("JobScheduleFrequency_Yearly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NO_ISOLATED_ROOT.
        /// </summary>
        public static string JSON_WRITER_OMIT_OUTER_STRUCTURE {
            get {
                return ResourceManager.GetString("JSON_WRITER_OMIT_OUTER_STRUCTURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DESC.
        /// </summary>
        public static string LKUP_TABLE_SETUP_FLD_DESC {
            get {
                return ResourceManager.GetString("LKUP_TABLE_SETUP_FLD_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FLD_X.
        /// </summary>
        public static string LKUP_TABLE_SETUP_FLD_FLD_X {
            get {
                return ResourceManager.GetString("LKUP_TABLE_SETUP_FLD_FLD_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FLD_X_DEFN.
        /// </summary>
        public static string LKUP_TABLE_SETUP_FLD_FLD_X_DEFN {
            get {
                return ResourceManager.GetString("LKUP_TABLE_SETUP_FLD_FLD_X_DEFN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FLD_X_NAME.
        /// </summary>
        public static string LKUP_TABLE_SETUP_FLD_FLD_X_NAME {
            get {
                return ResourceManager.GetString("LKUP_TABLE_SETUP_FLD_FLD_X_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FLD_X_TYPE.
        /// </summary>
        public static string LKUP_TABLE_SETUP_FLD_FLD_X_TYPE {
            get {
                return ResourceManager.GetString("LKUP_TABLE_SETUP_FLD_FLD_X_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LOOKUPID.
        /// </summary>
        public static string LKUP_TABLE_SETUP_FLD_LOOKUPID {
            get {
                return ResourceManager.GetString("LKUP_TABLE_SETUP_FLD_LOOKUPID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LOOKUP_TABLE_SETUP.
        /// </summary>
        public static string LKUP_TABLE_SETUP_ID {
            get {
                return ResourceManager.GetString("LKUP_TABLE_SETUP_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to English.
        /// </summary>
        public static string LOCALE_LANG_ENGLISH {
            get {
                return ResourceManager.GetString("LOCALE_LANG_ENGLISH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to French.
        /// </summary>
        public static string LOCALE_LANG_FRENCH {
            get {
                return ResourceManager.GetString("LOCALE_LANG_FRENCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ar.
        /// </summary>
        public static string LOCALE_STR_ARABIC {
            get {
                return ResourceManager.GetString("LOCALE_STR_ARABIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to cn.
        /// </summary>
        public static string LOCALE_STR_CHINESE {
            get {
                return ResourceManager.GetString("LOCALE_STR_CHINESE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to en.
        /// </summary>
        public static string LOCALE_STR_ENGLISH {
            get {
                return ResourceManager.GetString("LOCALE_STR_ENGLISH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to fr.
        /// </summary>
        public static string LOCALE_STR_FRENCH {
            get {
                return ResourceManager.GetString("LOCALE_STR_FRENCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to de.
        /// </summary>
        public static string LOCALE_STR_GERMAN {
            get {
                return ResourceManager.GetString("LOCALE_STR_GERMAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to jp.
        /// </summary>
        public static string LOCALE_STR_JAPANESE {
            get {
                return ResourceManager.GetString("LOCALE_STR_JAPANESE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to pt-br.
        /// </summary>
        public static string LOCALE_STR_PORTUGEUSE {
            get {
                return ResourceManager.GetString("LOCALE_STR_PORTUGEUSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ru.
        /// </summary>
        public static string LOCALE_STR_RUSSIAN {
            get {
                return ResourceManager.GetString("LOCALE_STR_RUSSIAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to es.
        /// </summary>
        public static string LOCALE_STR_SPANISH {
            get {
                return ResourceManager.GetString("LOCALE_STR_SPANISH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DESC.
        /// </summary>
        public static string LOOKUP_INTERNAL_FLD_DESC {
            get {
                return ResourceManager.GetString("LOOKUP_INTERNAL_FLD_DESC", resourceCulture);
            }
        }
    }
}
