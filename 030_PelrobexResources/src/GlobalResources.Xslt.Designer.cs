namespace Pelrobex.Resources {
    public partial class GlobalResources {

        public static string XSLT_SORT_WRAP_SORT_DATATYPE_TEXT_ATTR {
            get {
                return ResourceManager.GetString("XSLT_SORT_WRAP_SORT_DATATYPE_TEXT_ATTR", resourceCulture);
            }
        }
        
        public static string XSLT_SORT_WRAP_SORT_SELECT_ATTR {
            get {
                return ResourceManager.GetString("XSLT_SORT_WRAP_SORT_SELECT_ATTR", resourceCulture);
            }
        }
        
        public static string XSLT_SORT_WRAP_TEMPLATE_APPLY_TEMP_NODE {
            get {
                return ResourceManager.GetString("XSLT_SORT_WRAP_TEMPLATE_APPLY_TEMP_NODE", resourceCulture);
            }
        }
        
        public static string XSLT_SORT_WRAP_TEMPLATE_COPY_NODE {
            get {
                return ResourceManager.GetString("XSLT_SORT_WRAP_TEMPLATE_COPY_NODE", resourceCulture);
            }
        }
        
        public static string XSLT_SORT_WRAP_TEMPLATE_OUTER_NODE {
            get {
                return ResourceManager.GetString("XSLT_SORT_WRAP_TEMPLATE_OUTER_NODE", resourceCulture);
            }
        }
        
        public static string XSLT_WWW_NAMESPACE {
            get {
                return ResourceManager.GetString("XSLT_WWW_NAMESPACE", resourceCulture);
            }
        }
    }
}
