namespace Pelrobex.Connectors.SageX3 {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class SageX3Rsrc {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SageX3Rsrc() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Pelrobex.Connectors.SageX3.SageX3Rsrc", typeof(SageX3Rsrc).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CONNECT_STR_MISSING_TKN {
            get {
                return ResourceManager.GetString("CONNECT_STR_MISSING_TKN", resourceCulture);
            }
        }
        
        internal static string CONNECTOR_NAME {
            get {
                return ResourceManager.GetString("CONNECTOR_NAME", resourceCulture);
            }
        }
        
        internal static string FLD_DEF_PARSE_DIM_INSTANCE_ERROR {
            get {
                return ResourceManager.GetString("FLD_DEF_PARSE_DIM_INSTANCE_ERROR", resourceCulture);
            }
        }
        
        internal static string FLD_DEF_PARSE_INVALID_GROUP_ERROR {
            get {
                return ResourceManager.GetString("FLD_DEF_PARSE_INVALID_GROUP_ERROR", resourceCulture);
            }
        }
        
        internal static string FLD_DEF_PARSE_TOO_SHORT_ERROR {
            get {
                return ResourceManager.GetString("FLD_DEF_PARSE_TOO_SHORT_ERROR", resourceCulture);
            }
        }
        
        internal static string GENERIC_FIELD_CAST_EXCEPTION {
            get {
                return ResourceManager.GetString("GENERIC_FIELD_CAST_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string INVALID_ENTRY_TRAN_ID {
            get {
                return ResourceManager.GetString("INVALID_ENTRY_TRAN_ID", resourceCulture);
            }
        }
        
        internal static string INVALID_IMPORT_ID {
            get {
                return ResourceManager.GetString("INVALID_IMPORT_ID", resourceCulture);
            }
        }
        
        internal static string INVALID_IMPORT_TYPE {
            get {
                return ResourceManager.GetString("INVALID_IMPORT_TYPE", resourceCulture);
            }
        }
        
        internal static string KEY_FIELDS_NOT_POPULATED {
            get {
                return ResourceManager.GetString("KEY_FIELDS_NOT_POPULATED", resourceCulture);
            }
        }
        
        internal static string LOGON_NOT_LOGON_ERROR {
            get {
                return ResourceManager.GetString("LOGON_NOT_LOGON_ERROR", resourceCulture);
            }
        }
        
        internal static string META_DATA_UNKNOWN_FLD_TYPE {
            get {
                return ResourceManager.GetString("META_DATA_UNKNOWN_FLD_TYPE", resourceCulture);
            }
        }
        
        internal static string META_DATA_UNKNOWN_OBJECT {
            get {
                return ResourceManager.GetString("META_DATA_UNKNOWN_OBJECT", resourceCulture);
            }
        }
        
        internal static string META_SERVICE_PARSE_ERROR {
            get {
                return ResourceManager.GetString("META_SERVICE_PARSE_ERROR", resourceCulture);
            }
        }
        
        internal static string META_WEBSERVICE_OBJECT_FMT {
            get {
                return ResourceManager.GetString("META_WEBSERVICE_OBJECT_FMT", resourceCulture);
            }
        }
        
        internal static string META_WEBSERVICE_SUBPROG_FMT {
            get {
                return ResourceManager.GetString("META_WEBSERVICE_SUBPROG_FMT", resourceCulture);
            }
        }
        
        internal static string MULTI_PLEX_DTL_DESC {
            get {
                return ResourceManager.GetString("MULTI_PLEX_DTL_DESC", resourceCulture);
            }
        }
        
        internal static string MULTI_PLEX_FLD_SUB_NAME {
            get {
                return ResourceManager.GetString("MULTI_PLEX_FLD_SUB_NAME", resourceCulture);
            }
        }
        
        internal static string MULTI_PLEX_HDR_DESC {
            get {
                return ResourceManager.GetString("MULTI_PLEX_HDR_DESC", resourceCulture);
            }
        }
        
        internal static string SOAP_REQUEST_FAILED {
            get {
                return ResourceManager.GetString("SOAP_REQUEST_FAILED", resourceCulture);
            }
        }
        
        internal static string SOAP_RESPONSE_FAULT {
            get {
                return ResourceManager.GetString("SOAP_RESPONSE_FAULT", resourceCulture);
            }
        }
        
        internal static string SOAP_RESPONSE_MISSING_RETURN {
            get {
                return ResourceManager.GetString("SOAP_RESPONSE_MISSING_RETURN", resourceCulture);
            }
        }
        
        internal static string SOAP_RESPONSE_NOT_ENVELOPE {
            get {
                return ResourceManager.GetString("SOAP_RESPONSE_NOT_ENVELOPE", resourceCulture);
            }
        }
        
        internal static string SOAP_RESPONSE_NOT_XML {
            get {
                return ResourceManager.GetString("SOAP_RESPONSE_NOT_XML", resourceCulture);
            }
        }
        
        internal static string SOAP_RESPONSE_UNRESOLVED_REF {
            get {
                return ResourceManager.GetString("SOAP_RESPONSE_UNRESOLVED_REF", resourceCulture);
            }
        }
        
        internal static string SageX3ImportType_SalesOrder {
            get {
                return ResourceManager.GetString("SageX3ImportType_SalesOrder", resourceCulture);
            }
        }
        
        internal static string SageX3ResponseMessage_Error {
            get {
                return ResourceManager.GetString("SageX3ResponseMessage_Error", resourceCulture);
            }
        }
        
        internal static string SageX3ResponseMessage_Information {
            get {
                return ResourceManager.GetString("SageX3ResponseMessage_Information", resourceCulture);
            }
        }
        
        internal static string SageX3ResponseMessage_Warning {
            get {
                return ResourceManager.GetString("SageX3ResponseMessage_Warning", resourceCulture);
            }
        }
        
        internal static string TEXT_FIELD_TRUNCATE_ERROR {
            get {
                return ResourceManager.GetString("TEXT_FIELD_TRUNCATE_ERROR", resourceCulture);
            }
        }
        
        internal static string TEXT_FIELD_TRUNCATE_WARNING {
            get {
                return ResourceManager.GetString("TEXT_FIELD_TRUNCATE_WARNING", resourceCulture);
            }
        }
    }
}
